/// <summary>
/// Four generic spell stat slots, with Stat1 at zero.
/// </summary>
public enum SpellStatsType
{
    Stat1,
    Stat2,
    Stat3,
    Stat4
}
