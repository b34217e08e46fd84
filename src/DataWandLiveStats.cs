/*
 * Scalable per-wand copy of a DataWandBaseStats; Create copies the values and keeps the base
 * reference that MultiplyPower and wandStatsType read.
 */
using System;
using UnityEngine;

[Serializable]
public class DataWandLiveStats
{
    private DataWandBaseStats _dataWandBaseStats;

    public float manaRegen;
    public float shieldCost;
    public int costGold;
    public int costCrystals;
    public int manaCostType;

    public DataWandLiveStats()
    {

    }

    public static DataWandLiveStats Create(DataWandBaseStats dataWandBaseStats)
    {
        var newDataWandLiveStats = new DataWandLiveStats();
        newDataWandLiveStats._dataWandBaseStats = dataWandBaseStats;

        newDataWandLiveStats.manaRegen = dataWandBaseStats.manaRegen;
        newDataWandLiveStats.shieldCost = dataWandBaseStats.shieldCost;
        newDataWandLiveStats.costGold = dataWandBaseStats.costGold;
        newDataWandLiveStats.costCrystals = dataWandBaseStats.costCrystals;
        newDataWandLiveStats.manaCostType = dataWandBaseStats.manaCostType;

        return newDataWandLiveStats;
    }

    /// <summary>
    /// Only manaRegen is scaled, from the base value, so repeated calls don't compound: base 2 with
    /// mult 1.5 gives 3. ShieldCost and prices keep their copied values.
    /// </summary>
    public void MultiplyPower(float mult)
    {
        manaRegen = _dataWandBaseStats.manaRegen * mult;
    }

    public WandStatsType wandStatsType => _dataWandBaseStats.wandStatsType;
}
