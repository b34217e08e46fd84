/*
 * Holds one wand stat type's mana regen, shield cost, gold and crystal prices and an integer mana
 * cost type, filled in by Create and written as a flat SimpleJSON object whose keys equal the
 * field names.
 */
using SimpleJSON;

[System.Serializable]
public class DataWandStatsEdit
{
    public WandStatsType wandStatsType;
    public float manaRegen;
    public float shieldCost;    
    public int costGold;
    public int costCrystals;
    public int manaCostType;
        

    public DataWandStatsEdit() { }

    public static DataWandStatsEdit Create(WandStatsType wandStatsType,
                                           float manaRegen, float shieldCost,                                           
                                           int costGold, int costCrystals, int manaCostType)
    {
        return new DataWandStatsEdit
        {
            wandStatsType = wandStatsType,
            manaRegen = manaRegen,
            shieldCost = shieldCost,
            costGold = costGold,
            costCrystals = costCrystals,
            manaCostType = manaCostType
        };
    }

    public JSONNode GetJSON()
    {
        var json = JSON.Parse("{}");

        // Written as the enum name, the same form DataWandEditor uses for its wandStatsType key,
        // so both outputs carry the same string for one stat type.
        json["wandStatsType"] = wandStatsType.ToString();
        json["manaRegen"] = manaRegen;
        json["shieldCost"] = shieldCost;
        json["costGold"] = costGold;
        json["costCrystals"] = costCrystals;
        json["manaCostType"] = manaCostType;

        return json;
    }
}
