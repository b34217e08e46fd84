/*
 * Describes a game location as a product with two kinds of content. One is a weighted list of
 * enemies, from which GetNextEnemy draws the next spawn. The other is a pool of level-bounded
 * tasks, from which ActivateNewTask picks one to become the location's live task. Create builds
 * the live task from the location ID, and the live task restores its own saved progress from
 * there. DataCharPossibility is the weight entry for one enemy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DataCharPossibility
{
    [SerializeField] public Chars enemyID;
    /// <summary>
    /// A relative weight, not a percentage: GetNextEnemy sums all weights and picks in proportion
    /// to them.
    /// </summary>
    [SerializeField] public int possibility;

    public static DataCharPossibility Create(
        Chars enemyID,
        int possibility)
    {
        DataCharPossibility data = new DataCharPossibility();
        data.enemyID = enemyID;
        data.possibility = possibility;
        return data;
    }
}

[Serializable]
public class DataLocation : DataProduct
{
    [SerializeField] private string _locationID;
    [SerializeField] private WandState _wandState;
    public List<DataCharPossibility> arrayCharPossibilities;
    [SerializeField] private List<DataTask> _arrayTasks;
    [SerializeField] private DataTaskLive _dataLiveTask;

    public static DataLocation Create(
        string locationID,
        WandState wandState,
        string name,
        int level,
        int priceInCoins,
        int priceInCristals)
    {
        DataLocation data = new DataLocation();

        data._productID = locationID;
        data._wandState = wandState;
        data._productType = ProductTypeGame.Location;
        data.Init();
        data._locationID = locationID;
        data._name = name;
        data._level = level;
        data._priceInCoins = priceInCoins;
        data._priceInCrystals = priceInCristals;
        data.arrayCharPossibilities = new List<DataCharPossibility>();
        data._arrayTasks = new List<DataTask>();
        data._dataLiveTask = DataTaskLive.Create(locationID);
        return data;
    }

    public void SetData(
        WandState wandState,
        string name,
        int level,
        int priceInCoins, int priceInCrystals)
    {
        _wandState = wandState;
        _name = name;
        _level = level;
        _priceInCoins = priceInCoins;
        _priceInCrystals = priceInCrystals;
    }

    public WandState WandState { get { return _wandState; } }

    public void ClearCharPossibilities()
    {
        arrayCharPossibilities = new List<DataCharPossibility>();
    }

    public void ClearTasks()
    {
        _arrayTasks = new List<DataTask>();
    }

    /// <summary>
    /// Caps the level at 24 and keeps the tasks whose inclusive LevelMin..LevelMax range contains
    /// it. It then starts one of them at random, which replaces the live task's saved progress. At
    /// level 30, with tasks ranged 20..24 and 25..30, only the first qualifies, because the level
    /// becomes 24. Returns true once a task is started.
    /// </summary>
    public bool ActivateNewTask(int playerLevel)
    {
        if (playerLevel > 24)
            playerLevel = 24;

        List<DataTask> dataTasks = new List<DataTask>();
        for (int i = 0; i < _arrayTasks.Count; i++)
        {
            if ((_arrayTasks[i].LevelMin <= playerLevel) && (playerLevel <= _arrayTasks[i].LevelMax))
            {
                dataTasks.Add(_arrayTasks[i]);
            }
        }

        // Range with int bounds excludes the upper bound, so each index from 0 to Count-1 is
        // equally likely.
        _dataLiveTask.NewTask(dataTasks[UnityEngine.Random.Range(0, dataTasks.Count)]);
        return true;
    }

    public void ClearLiveTask()
    {
        _dataLiveTask.Clear();
    }

    public void AddTask(DataTask dataTask)
    {
        _arrayTasks.Add(dataTask);
    }

    /// <summary>
    /// The body is empty, so tasks stay in the order they were added.
    /// </summary>
    public void SortTasks()
    {
    }

    /// <summary>
    /// Добавить возможного врага
    /// </summary>
    public void AddChar(Chars enemyID, int possibility)
    {
        arrayCharPossibilities.Add(DataCharPossibility.Create(enemyID, possibility));
    }

    /// <summary>
    /// Определить следующего врага
    /// </summary>
    public Chars GetNextEnemy()
    {
        int possibilityTotal = 0;
        for (int i = 0; i < arrayCharPossibilities.Count; i++)
        {
            possibilityTotal += arrayCharPossibilities[i].possibility;
        }

        // With weights 60 and 40 the roll falls in 0..99. Rolls 0..59 return the first enemy and
        // 60..99 the second.
        int randomNumber = UnityEngine.Random.Range(0, possibilityTotal);

        int possibilityCurrent = 0;
        for (int i = 0; i < arrayCharPossibilities.Count; i++)
        {
            possibilityCurrent += arrayCharPossibilities[i].possibility;

            if (randomNumber < possibilityCurrent)
            {
                return arrayCharPossibilities[i].enemyID;
            }
        }

        // Reached only when the list is empty or every weight is 0. The total is then 0, and no
        // enemy has a share to return.
        ManagerMessage.Error("DataLocation - No next enemy");
        return Chars.None;
    }

    public string LocationID { get { return _locationID; } }
    public DataTaskLive DataLiveTask { get { return _dataLiveTask; } }
}
