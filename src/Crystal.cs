/// <summary>
/// Three crystal tiers whose names also appear in RewardValues.
/// </summary>
public enum Crystal
{
    Crystal1,
    Crystal2,
    Crystal3
}
