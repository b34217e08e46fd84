/*
 * Holds one hero stat type's health, mana, and gold and crystal costs; Create builds it and
 * GetJSON writes it as a flat SimpleJSON object.
 */
using SimpleJSON;

[System.Serializable]
public class DataHeroStatsEdit
{
    public CharStatsType charStatsType;
    public float health;
    public float mana;
    /// <summary>
    /// The costs are ints while health and mana are floats, and SimpleJSON stores both kinds as
    /// numbers.
    /// </summary>
    public int costGold;
    public int costCrystals;
    

    public DataHeroStatsEdit() { }

    public static DataHeroStatsEdit Create(CharStatsType charStatsType, 
                                           float health, float mana, 
                                           int costGold, int costCrystals)
    {
        return new DataHeroStatsEdit
        {
            charStatsType = charStatsType,
            health = health,
            mana = mana,
            costGold = costGold,
            costCrystals = costCrystals
        };
    }

    public JSONNode GetJSON()
    {
        var json = JSON.Parse("{}");

        // Written as the enum member name, so this value is text rather than the underlying
        // integer.
        json["charStatsType"] = charStatsType.ToString();
        json["health"] = health;
        json["mana"] = mana;
        json["costGold"] = costGold;
        json["costCrystals"] = costCrystals;

        return json;
    }
}
