/// <summary>
/// Spell identifiers between None and ID_NOT_SELECTED; there is no s11, so s12 has ordinal 8.
/// </summary>
public enum Spells
{
    None,
    s04,
    s05,
    s06,
    s07,
    s08,
    s09,
    s10,
    s12,
    s13,
    s14,
    s15,
    s16,
    s17,
    s18,
    ID_NOT_SELECTED
}
