/// <summary>
/// Wand identifiers with None at zero; unlike Chars and Spells there is no ID_NOT_SELECTED entry,
/// and fleurgreen has no Chars counterpart.
/// </summary>
public enum Wands
{
    None,
    bellatrix,
    deatheater,    
    dobby,    
    dumbledore,    
    fleur,    
    fleurgreen,    
    grindelwald,    
    hagrid,    
    harry,    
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
    voldemort
}
