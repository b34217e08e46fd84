/*
 * Scalable per-spell copy of a DataSpellBaseStats; Create copies all values and keeps the base
 * reference, which MultiplyPower and spellStatsType read, so both need an instance made by Create.
 */
using System;
using UnityEngine;

[Serializable]
public class DataSpellLiveStats
{
    private DataSpellBaseStats _dataSpellBaseStats;
    
    public float manaCost;
    public float damageMin;
    public float damageMax;
    public int costGold;
    public int costCrystals;
    public int manaCostType;

    public DataSpellLiveStats()
    {

    }

    public static DataSpellLiveStats Create(DataSpellBaseStats dataSpellBaseStats)
    {
        var newDataSpellLiveStats = new DataSpellLiveStats();
        newDataSpellLiveStats._dataSpellBaseStats = dataSpellBaseStats;
        newDataSpellLiveStats.manaCost = dataSpellBaseStats.manaCost;
        newDataSpellLiveStats.damageMin = dataSpellBaseStats.damageMin;
        newDataSpellLiveStats.damageMax = dataSpellBaseStats.damageMax;
        newDataSpellLiveStats.costGold = dataSpellBaseStats.costGold;
        newDataSpellLiveStats.costCrystals = dataSpellBaseStats.costCrystals;
        newDataSpellLiveStats.manaCostType = dataSpellBaseStats.manaCostType;

        return newDataSpellLiveStats;
    }

    /// <summary>
    /// Scales mana cost along with damage, from base values so calls don't compound: base manaCost
    /// 10 and damage 4–8 with mult 1.5 give 15 and 6–12. Prices and manaCostType stay as copied.
    /// </summary>
    public void MultiplyPower(float mult)
    {
        manaCost = _dataSpellBaseStats.manaCost * mult;
        damageMin = _dataSpellBaseStats.damageMin * mult;
        damageMax = _dataSpellBaseStats.damageMax * mult;
    }

    public SpellStatsType spellStatsType => _dataSpellBaseStats.spellStatsType;
}
