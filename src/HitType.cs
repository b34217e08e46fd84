/// <summary>
/// Hit outcomes: hit, kill or bonus, with HIT at zero.
/// </summary>
public enum HitType
{
    HIT,
    KILL,
    BONUS
}
