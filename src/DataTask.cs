/*
 * Unchanging description of one location task: kill a given number of a given enemy, with a chest
 * attached. The task is offered only to players whose level lies within LevelMin..LevelMax
 * inclusive. DataLocation filters its pool by that range and copies the chosen task's values into
 * DataTaskLive.
 */
using System;
using UnityEngine;

[Serializable]
public class DataTask
{
    [SerializeField] private string _locationID;
    [SerializeField] private int _levelMin;
    [SerializeField] private int _levelMax;
    [SerializeField] private int _enemyTotalCount;
    [SerializeField] private Chars _enemyID;
    [SerializeField] private Chests _chestID;

    public static DataTask Create(
        string locationID, 
        int levelMin, int levelMax,
        int enemyTotalCount, 
        Chars enemyID, Chests chestID)
    {
        // The object initializer can set the private fields because it runs inside the class.
        DataTask data = new DataTask
        {
            _locationID = locationID,
            _levelMin = levelMin,
            _levelMax = levelMax,
            _enemyTotalCount = enemyTotalCount,
            _enemyID = enemyID,
            _chestID = chestID
        };
        return data;
    }

    public string LocationID { get { return _locationID; } }
    public int LevelMin { get { return _levelMin; } }
    public int LevelMax { get { return _levelMax; } }
    public int EnemyTotalCount { get { return _enemyTotalCount; } }
    public Chars EnemyID { get { return _enemyID; } }
    public Chests ChestID { get { return _chestID; } }
}
