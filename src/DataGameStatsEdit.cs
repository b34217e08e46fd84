/*
 * Collects game-wide tuning values, three lists of float multipliers plus scalar speeds, regen
 * rates and caps, into one SimpleJSON object. GetJSON turns each list into a JSON array that keeps
 * the list order, then writes each scalar under a key equal to its field name.
 */
using System.Collections.Generic;
using SimpleJSON;

[System.Serializable]
public class DataGameStatsEdit {

    /// <summary>
    /// None of the three lists is initialized here, and GetJSON reads Count on each of them, so all
    /// three must be assigned before it is called.
    /// </summary>
    public List<float> arrayCharStatsMultiplier;
    public List<float> arrayCharCostsMultiplier;
    public List<float> arrayCharUpgradeCostsMultiplier;
    public float enemyFlyCoefficient;
    public float flyingSpeed;
    public float wandMoveSpeed;
    public float wandShootingSlowRate;
    public float wandAmplitude;
    public float charShootInterval;
    public float boostManaRegen;
    public float boostHealthRegen;
    public float MaxPlayerHealth;
    public float MaxPlayerMana;
    public float MaxManaRegen;
    public float MaxSpellDamage;
    public float SplitAmount;
    public float EnemySplitAmount;

    public DataGameStatsEdit() { }

    public JSONNode GetJSON()
    {
        var json = JSON.Parse("{}");
        
        // Elements are added in index order, so position i in the array matches index i of the
        // list; an empty list gives an empty array.
        JSONArray charStatsMultipliers = new JSONArray();
        for (int i = 0; i < arrayCharStatsMultiplier.Count; i++)        
            charStatsMultipliers.Add(arrayCharStatsMultiplier[i]);        
        // The array keys are PascalCase plural names that differ from the list field names.
        json["CharStatsMultipliers"] = charStatsMultipliers;

        JSONArray charCostsMultipliers = new JSONArray();
        for (int i = 0; i < arrayCharCostsMultiplier.Count; i++)        
            charCostsMultipliers.Add(arrayCharCostsMultiplier[i]);        
        json["CharCostsMultipliers"] = charCostsMultipliers;

        JSONArray charUpgradeCostsMultipliers = new JSONArray();
        for (int i = 0; i < arrayCharUpgradeCostsMultiplier.Count; i++)        
            charUpgradeCostsMultipliers.Add(arrayCharUpgradeCostsMultiplier[i]);        
        json["CharUpgradeCostsMultipliers"] = charUpgradeCostsMultipliers;

        // The scalar keys reuse the field names exactly, keeping their mixed casing, such as
        // flyingSpeed next to MaxPlayerHealth.
        json["enemyFlyCoefficient"] = enemyFlyCoefficient;
        json["flyingSpeed"] = flyingSpeed;
        json["wandMoveSpeed"] = wandMoveSpeed;
        json["wandShootingSlowRate"] = wandShootingSlowRate;
        json["wandAmplitude"] = wandAmplitude;
        json["charShootInterval"] = charShootInterval;
        json["boostManaRegen"] = boostManaRegen;
        json["boostHealthRegen"] = boostHealthRegen;
        json["MaxPlayerHealth"] = MaxPlayerHealth;
        json["MaxPlayerMana"] = MaxPlayerMana;
        json["MaxManaRegen"] = MaxManaRegen;
        json["MaxSpellDamage"] = MaxSpellDamage;
        json["SplitAmount"] = SplitAmount;
        json["EnemySplitAmount"] = EnemySplitAmount;


        return json;
    }
}
