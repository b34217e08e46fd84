/*
 * Holds the editable combat stats for one enemy stat type and serializes them to a flat SimpleJSON
 * object. Create fills every field in one call, and GetJSON copies each field under a key equal to
 * its own name, with the enum written as its name string rather than its number.
 */
using SimpleJSON;

[System.Serializable]
public class DataEnemyStatsEdit
{
    public CharStatsType charStatsType;
    public float damageMin;
    public float damageMax;
    public float missChance;
    public float healthMin;
    public float healthMax;
    public float healthRegen;
    public float intervalMin;
    public float intervalMax;
    public float moveSpeed;

    public DataEnemyStatsEdit() { }

    /// <summary>
    /// Values are stored exactly as given, with no range checks; for example, damageMin 5 and
    /// damageMax 3 stay as they are.
    /// </summary>
    public static DataEnemyStatsEdit Create(CharStatsType charStatsType,
                                       float damageMin, float damageMax, float missChance,
                                       float healthMin, float healthMax, float healthRegen,
                                       float intervalMin, float intervalMax, float moveSpeed)
    {
        return new DataEnemyStatsEdit
        {
            charStatsType = charStatsType,
            damageMin = damageMin,
            damageMax = damageMax,
            missChance = missChance,
            healthMin = healthMin,
            healthMax = healthMax,
            healthRegen = healthRegen,
            intervalMin = intervalMin,
            intervalMax = intervalMax,
            moveSpeed = moveSpeed
        };
    }

    public JSONNode GetJSON()
    {
        // Parsing an empty object literal yields a fresh JSON object, which the indexer
        // assignments below fill key by key.
        var json = JSON.Parse("{}");

        json["charStatsType"] = charStatsType.ToString();
        json["damageMin"] = damageMin;
        json["damageMax"] = damageMax;
        json["missChance"] = missChance;
        json["healthMin"] = healthMin;
        json["healthMax"] = healthMax;
        json["healthRegen"] = healthRegen;
        json["intervalMin"] = intervalMin;
        json["intervalMax"] = intervalMax;
        json["moveSpeed"] = moveSpeed;

        return json;
    }
}
