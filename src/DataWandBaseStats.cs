/*
 * Holds one wand type's fixed mana regen, shield cost, gold and crystal prices, and integer
 * manaCostType, keyed by WandStatsType. Create copies the arguments with no checks, and
 * DataWandLiveStats scales from these values.
 */
using System;
using UnityEngine;

[Serializable]
public class DataWandBaseStats
{
    public WandStatsType wandStatsType;
    public float manaRegen;
    public float shieldCost;
    public int costGold;
    public int costCrystals;
    public int manaCostType;

    /// <summary>
    /// Parameterless for serialization; every field stays at its default until set.
    /// </summary>
    public DataWandBaseStats()
    {

    }

    /// <summary>
    /// Arguments follow field order.
    /// </summary>
    public static DataWandBaseStats Create(WandStatsType wandStatsType, 
                                    float manaRegen, 
                                    float shieldCost,
                                    int costGold,
                                    int costCrystals,
                                    int manaCostType)
    {
        var newDataWandBaseStats = new DataWandBaseStats();
        newDataWandBaseStats.wandStatsType = wandStatsType;
        newDataWandBaseStats.manaRegen = manaRegen;
        newDataWandBaseStats.shieldCost = shieldCost;
        newDataWandBaseStats.costGold = costGold;
        newDataWandBaseStats.costCrystals = costCrystals;
        newDataWandBaseStats.manaCostType = manaCostType;

        return newDataWandBaseStats;
    }
}
