/// <summary>
/// Four hero stat slots first, then eight enemy stat slots.
/// </summary>
public enum CharStatsType
{
    Hero_Stat1,
    Hero_Stat2,
    Hero_Stat3,
    Hero_Stat4,
    Enemy_Stat1,
    Enemy_Stat2,
    Enemy_Stat3,
    Enemy_Stat4,
    Enemy_Stat5,
    Enemy_Stat6,
    Enemy_Stat7,
    Enemy_Stat8
}
