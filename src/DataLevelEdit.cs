/*
 * Describes one level: its number, its time, an enemy spawn interval range and a multiplier, plus
 * a list of chest entries that each pair a chest ID with a percent. Create makes a level with an
 * empty chest list, AddChest appends entries, and GetJSON nests each chest's own GetJSON output
 * inside a chests array.
 */
using System.Collections.Generic;
using SimpleJSON;

[System.Serializable]
public class DataChestOnLineEdit {

    public Chests chestID;
    public float percent;

    public DataChestOnLineEdit() { }

    public static DataChestOnLineEdit Create(Chests chestID, float percent)
    {
        return new DataChestOnLineEdit
        {
            chestID = chestID,
            percent = percent
        };
    }

    public JSONNode GetJSON()
    {
        var json = JSON.Parse("{}");

        json["chestID"] = chestID.ToString();
        json["percent"] = percent;

        return json;
    }
}

[System.Serializable]
public class DataLevelEdit {

    public int level;
    public int time;
    public float enemyStartInterval;
    public float eneyEndInterval;
    public float enemyMultiplier;
    /// <summary>
    /// Only Create initializes this list; with the parameterless constructor alone it is null, so
    /// it must be assigned before AddChest or GetJSON runs.
    /// </summary>
    public List<DataChestOnLineEdit> arrayDataChest;

    public DataLevelEdit() { }

    public static DataLevelEdit Create(int level, int time, float enemyStartInterval, float eneyEndInterval, float enemyMultiplier)
    {
        return new DataLevelEdit {

            level = level,
            time = time,
            enemyStartInterval = enemyStartInterval,
            eneyEndInterval = eneyEndInterval,
            enemyMultiplier = enemyMultiplier,

            arrayDataChest = new List<DataChestOnLineEdit>()
        };
    }

    /// <summary>
    /// Entries are appended without any duplicate check, so adding the same chest ID twice gives
    /// two entries.
    /// </summary>
    public void AddChest(Chests chestID, float percent)
    {
        arrayDataChest.Add(DataChestOnLineEdit.Create(chestID, percent));
    }

    public JSONNode GetJSON()
    {
        var json = JSON.Parse("{}");

        json["level"] = level;
        json["time"] = time;
        json["enemyStartInterval"] = enemyStartInterval;
        json["eneyEndInterval"] = eneyEndInterval;
        json["enemyMultiplier"] = enemyMultiplier;

        // Chests appear in the array in the order they were added.
        JSONArray chests = new JSONArray();
        for (int i = 0; i < arrayDataChest.Count; i++)
        {
            chests.Add(arrayDataChest[i].GetJSON());
        }
        json["chests"] = chests;        

        return json;
    }
}
