/*
 * Holds global hit and kill values for minions and bosses plus a revive value, and writes them as
 * a flat SimpleJSON object; fields are set directly because there is no Create factory.
 */
using SimpleJSON;

[System.Serializable]
public class DataGameParamsEdit {

    public int minionHit;
    public int minionKillMin;
    public int minionKillMax;
    
    public int bossHit;
    public int bossKillMin;
    public int bossKillMax;

    public int reviveCoins;

    public DataGameParamsEdit() { }

    public JSONNode GetJSON()
    {
        var json = JSON.Parse("{}");

        json["minionHit"] = minionHit;
        json["minionKillMin"] = minionKillMin;
        json["minionKillMax"] = minionKillMax;

        json["bossHit"] = bossHit;
        json["bossKillMin"] = bossKillMin;
        json["bossKillMax"] = bossKillMax;

        // This key is capitalized as ReviveCoins, unlike the field and every other key here.
        json["ReviveCoins"] = reviveCoins;

        return json;
    }
}
