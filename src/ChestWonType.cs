/// <summary>
/// How a chest was won: by task, level, ads or purchase.
/// </summary>
public enum ChestWonType
{
    Task,
    Level,
    Ads,
    Buy
}
