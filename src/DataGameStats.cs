/*
 * Container of game-wide float settings and three float multiplier lists, exposed as public fields
 * for serialization, with no logic of its own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DataGameStats 
{
    /// <summary>
    /// The constructor creates none of the three lists, so each is null until assigned or filled by
    /// deserialization.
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

    public DataGameStats()
    {

    }
}
