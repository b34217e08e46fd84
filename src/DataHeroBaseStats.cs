/*
 * Holds a hero type's fixed health, mana, and gold and crystal costs, keyed by CharStatsType.
 * Create copies its arguments without validation, and DataHeroLiveStats reads these as the
 * unscaled values behind MultiplyPower.
 */
using System;
using UnityEngine;

[Serializable]
public class DataHeroBaseStats
{
    public CharStatsType charStatsType;
    public float health;
    public float mana;
    public int costGold;
    public int costCrystals;

    /// <summary>
    /// Needed for serialization; the fields stay at their defaults until set.
    /// </summary>
    public DataHeroBaseStats()
    {

    }

    public static DataHeroBaseStats Create(CharStatsType charStatsType, 
                                          float health, 
                                          float mana, 
                                          int costGold,
                                          int costCrystals)
    {
        var newDataHeroBaseStats = new DataHeroBaseStats();
        newDataHeroBaseStats.charStatsType = charStatsType;
        newDataHeroBaseStats.health = health;
        newDataHeroBaseStats.mana = mana;
        newDataHeroBaseStats.costGold = costGold;
        newDataHeroBaseStats.costCrystals = costCrystals;

        return newDataHeroBaseStats;
    }
}
