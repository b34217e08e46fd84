/// <summary>
/// Character identifiers from None at zero to ID_NOT_SELECTED at ordinal 30, with numbered variants
/// such as deatheater2 and dementor3.
/// </summary>
public enum Chars
{
    None,
    horace,
    nymphadora,
    bellatrix,
    deatheater,
    deatheater2,
    deatheater3,
    dementor,
    dementor2,
    dementor3,
    dobby,
    dumbledore,
    fleur,
    grindelwald,
    hagrid,
    harry,
    harryquidditch,
    hermione,
    luna,
    madeye,
    malfoi,
    minerva,
    newt,
    quirrell,
    ron,
    seraphina,
    snape,
    tina,
    umbridge,
    voldemort,
    ID_NOT_SELECTED
}
