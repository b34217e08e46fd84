/*
 * Holds one boost's editor entry (enum ID, display name and coin price) and writes it out as a
 * flat SimpleJSON object whose keys match the field names.
 */
using SimpleJSON;

[System.Serializable]
public class DataBoostEditor {

    public Boosts boostID;
    public string name;
    public int priceInCoins;

    public DataBoostEditor() { }

    public static DataBoostEditor Create(Boosts boostID, string name, int priceInCoins)
    {
        return new DataBoostEditor
        {
            boostID = boostID,
            name = name,
            priceInCoins = priceInCoins
        };
    }

    public JSONNode GetJSON()
    {
        var json = JSON.Parse("{}");

        // The enum is stored as its member name, so renaming a Boosts member changes the JSON
        // value.
        json["boostID"] = boostID.ToString();
        json["name"] = name;
        json["priceInCoins"] = priceInCoins;

        return json;
    }
}
