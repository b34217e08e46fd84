/*
 * Extends DataProductEditor with a wand ID and a wand stat type. Create sets these two fields
 * together with the inherited name, level and prices, and GetJSON writes all six values as a flat
 * SimpleJSON object.
 */
using SimpleJSON;

[System.Serializable]
public class DataWandEditor : DataProductEditor
{
    public Wands wandID;
    public WandStatsType wandStatsType;

    public DataWandEditor() { }

    public static DataWandEditor Create(string name, int level,
                                        int priceInCoins, int priceInCristals,
                                        Wands wandID, WandStatsType wandStatsType)
    {
        return new DataWandEditor
        {
            name = name,
            level = level,
            priceInCoins = priceInCoins,
            priceInCristals = priceInCristals,            
            wandID =  wandID,
            wandStatsType = wandStatsType
        };
    }

    /// <summary>
    /// Both enum fields are written as member-name strings, while level and the two prices stay
    /// numbers.
    /// </summary>
    public JSONNode GetJSON()
    {
        var json = JSON.Parse("{}");

        json["wandID"] = wandID.ToString();
        json["name"] = name;
        json["level"] = level;
        json["priceInCoins"] = priceInCoins;
        json["priceInCristals"] = priceInCristals;
        json["wandStatsType"] = wandStatsType.ToString();

        return json;
    }
}
