/*
 * Pairs a school ID with a character ID and some text, and writes them as a flat SimpleJSON
 * object.
 */
using SimpleJSON;

[System.Serializable]
public class DataSchoolEdit {

    public Schools schoolID;
    public Chars charID;
    public string text;

    public DataSchoolEdit() { }

    public static DataSchoolEdit Create(Schools schoolID, Chars charID, string text)
    {
        return new DataSchoolEdit
        {
            schoolID = schoolID,
            charID = charID,
            text = text
        };
    }

    public JSONNode GetJSON()
    {
        var json = JSON.Parse("{}");

        json["schoolID"] = schoolID.ToString();
        // The charID field is written under the key defaultCharID, not charID.
        json["defaultCharID"] = charID.ToString();
        json["text"] = text;

        return json;
    }
}
