/// <summary>
/// Four generic wand stat slots, with Stat1 at zero.
/// </summary>
public enum WandStatsType
{
    Stat1,
    Stat2,
    Stat3,
    Stat4
}
