/// <summary>
/// Reward payload identifiers reusing names from Chars, Wands, Spells, Gold, Crystal and Chests,
/// but with different ordinals: dementor is 5 here and 7 in Chars. Converting between these enums
/// must therefore go by name, not by cast.
/// </summary>
public enum RewardValues
{
    NONE,//Chara
    horace, nymphadora, bellatrix, deatheater, dementor, dobby, dumbledore, fleur, grindelwald, hagrid, harry, harryquidditch, hermione, luna, madeye, malfoi, minerva, newt, quirrell, ron, seraphina, snape, tina, umbridge, voldemort,
    //Wands
    fleurgreen,
    //Spells
    s04, s05, s06, s07, s08, s09, s10, s12, s13, s14, s15, s16, s17, s18,

    Permanent_X2,    
    Permanent_BIGWAND, 
    Permanent_SHIELD,  
    Permanent_POWERSHOT,

    Gold1,
    Gold2,
    Gold3,

    Crystal1,
    Crystal2,
    Crystal3,

    X2,
    BIGWAND,
    SHIELD,
    POWERSHOT,

    SILVER,
    GOLD,
    PURPLE,

    characters1,
    characters2,
    charactersspells,
    characterswands,
    spells1,
    spells2,
    spellswands,
    wands1,
    wands2,
    spellcharacterswands
}
