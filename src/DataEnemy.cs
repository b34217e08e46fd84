/*
 * Holds an enemy's character, wand and spell IDs as serialized fields; from code they are set only
 * through Create and read through the getter properties.
 */
using System;
using UnityEngine;


[Serializable]
public class DataEnemy
{

    [SerializeField] private Chars _charID;
    [SerializeField] private Wands _wandID;
    [SerializeField] private Spells _spellID;


    
    public static DataEnemy Create(Chars charID, Wands wandID, Spells spellID)
    {
        DataEnemy dataEnemy = new DataEnemy();

        dataEnemy._charID = charID;
        dataEnemy._wandID = wandID;
        dataEnemy._spellID = spellID;

        return dataEnemy;
    }

    public Chars CharID => _charID;
    public Wands WandID => _wandID;
    public Spells SpellID => _spellID;
}
