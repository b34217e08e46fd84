/*
 * Holds one spell stat type's mana cost, damage range, gold and crystal prices and an integer mana
 * cost type; Create sets them and GetJSON writes them as a flat SimpleJSON object.
 */
using SimpleJSON;

[System.Serializable]
public class DataSpellStatsEdit {

    public SpellStatsType spellStatsType;
    public float manaCost;
    public float damageMin;
    public float damageMax;    
    public int costGold;
    public int costCrystals;
    /// <summary>
    /// This is an int, not an enum, so it is written to JSON as a number while spellStatsType is
    /// written as a name string.
    /// </summary>
    public int manaCostType;

    public DataSpellStatsEdit() { }

    public static DataSpellStatsEdit Create( SpellStatsType spellStatsType, float manaCost, float damageMin, float damageMax, int costGold, int costCrystals, int manaCostType)            
    {
        return new DataSpellStatsEdit
        {
            spellStatsType = spellStatsType,
            manaCost = manaCost,
            damageMin = damageMin,
            damageMax = damageMax,
            costGold = costGold,
            costCrystals = costCrystals,
            manaCostType = manaCostType
        };
    }

    public JSONNode GetJSON()
    {
        var json = JSON.Parse("{}");

        json["spellStatsType"] = spellStatsType.ToString();
        json["manaCost"] = manaCost;
        json["damageMin"] = damageMin;
        json["damageMax"] = damageMax;
        json["costGold"] = costGold;
        json["costCrystals"] = costCrystals;
        json["manaCostType"] = manaCostType;

        return json;
    }
}
