/// <summary>
/// Three gold tiers whose names also appear in RewardValues.
/// </summary>
public enum Gold
{
    Gold1,
    Gold2,
    Gold3
}
