/// <summary>
/// Chest identifiers: NONE, then three colored tiers, then six themed sets.
/// </summary>
public enum Chests
{
    NONE,
    SILVER,
    GOLD,
    PURPLE,
    characters1,
    characters2,
    charactersspells,
    characterswands,
    spells1,
    spells2
}
