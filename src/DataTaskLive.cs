/*
 * Tracks the progress of the active task at one location and mirrors it in PlayerPrefs under keys
 * prefixed "Task_<locationID>", so progress survives restarts. NewTask saves a fresh task, AddKill
 * counts matching kills, UpdateData rebuilds the state from the saved keys, and Clear deletes
 * those keys. The state is PASSIVE when there is no task, IDLE before any kill, ACTIVE while
 * counting, and FINISHED once the count reaches the total.
 */
using System;
using UnityEngine;

[Serializable]
public class DataTaskLive
{
    [SerializeField] private string _locationID;
    [SerializeField] private TaskState _state;
    [SerializeField] private int _enemyTotalCount;
    [SerializeField] private int _enemyCount;
    [SerializeField] private Chars _enemyID;
    [SerializeField] private Chests _chestID;

    /// <summary>
    /// Loads any task already saved for this location instead of starting empty.
    /// </summary>
    public static DataTaskLive Create(string locationID)
    {
        DataTaskLive dataTaskLive = new DataTaskLive();
        dataTaskLive.UpdateData(locationID);
        return dataTaskLive;
    }

    public void NewTask(DataTask dataTask)
    {
        _enemyTotalCount = dataTask.EnemyTotalCount;
        _enemyCount = 0;
        _enemyID = dataTask.EnemyID;
        _chestID = dataTask.ChestID;
        // UpdateData checks this flag key, with value 1, to decide whether a saved task exists.
        PlayerPrefs.SetInt("Task_" + _locationID, 1);
        PlayerPrefs.SetInt("Task_" + _locationID + "_EnemyTotalCount", _enemyTotalCount);
        PlayerPrefs.SetInt("Task_" + _locationID + "_EnemyCount", _enemyCount);
        PlayerPrefs.SetString("Task_" + _locationID + "_EnemyID", _enemyID.ToString());
        PlayerPrefs.SetString("Task_" + _locationID + "_ChestID", _chestID.ToString());
        _state = TaskState.IDLE;
    }

    /// <summary>
    /// Only IDLE and ACTIVE tasks count kills, and only kills of the task's enemy. Returns true
    /// when a kill is counted. With a total of 3, kills move the count to 1, 2 and 3; the third
    /// sets FINISHED, and later kills return false.
    /// </summary>
    public bool AddKill(Chars enemyID)
    {
        if ((_state == TaskState.IDLE) || (_state == TaskState.ACTIVE))
        {
            if (_enemyID == enemyID)
            {
                _enemyCount++;
                if (_enemyCount == 0)
                    _state = TaskState.IDLE;
                else
            if (_enemyCount < _enemyTotalCount)
                    _state = TaskState.ACTIVE;
                else
            if (_enemyTotalCount <= _enemyCount)
                {
                    // Clamps the count at the total.
                    _enemyCount = _enemyTotalCount;
                    _state = TaskState.FINISHED;
                }

                // Only the count is saved again; UpdateData derives the state from the count.
                PlayerPrefs.SetInt("Task_" + _locationID + "_EnemyCount", _enemyCount);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The flag key decides. Without it the state is PASSIVE and the other fields keep their
    /// current values.
    /// </summary>
    public void UpdateData(string locationID)
    {
        _locationID = locationID;
        if (PlayerPrefs.GetInt("Task_" + _locationID) == 1)
        {
            _enemyTotalCount = PlayerPrefs.GetInt("Task_" + _locationID + "_EnemyTotalCount");
            _enemyCount = PlayerPrefs.GetInt("Task_" + _locationID + "_EnemyCount");
            string enemyID = PlayerPrefs.GetString("Task_" + _locationID + "_EnemyID");
            _enemyID = (Chars)Enum.Parse(typeof(Chars), enemyID);
            string chestID = PlayerPrefs.GetString("Task_" + _locationID + "_ChestID");
            _chestID = (Chests)Enum.Parse(typeof(Chests), chestID);
            if (_enemyCount == 0)
                _state = TaskState.IDLE;
            else
            if (_enemyCount < _enemyTotalCount)
                _state = TaskState.ACTIVE;
            else
                _state = TaskState.FINISHED;
        }
        else
            _state = TaskState.PASSIVE;
    }

    public void Clear()
    {
        PlayerPrefs.DeleteKey("Task_" + _locationID);
        PlayerPrefs.DeleteKey("Task_" + _locationID + "_EnemyTotalCount");
        PlayerPrefs.DeleteKey("Task_" + _locationID + "_EnemyCount");
        PlayerPrefs.DeleteKey("Task_" + _locationID + "_EnemyID");
        PlayerPrefs.DeleteKey("Task_" + _locationID + "_ChestID");
        // Only the saved keys are removed; the in-memory fields other than the state keep their
        // values.
        _state = TaskState.PASSIVE;
    }

    public string LocationID { get { return _locationID; } }
    public TaskState State { get { return _state; } }
    public int EnemyTotalCount { get { return _enemyTotalCount; } }
    public int EnemyCount { get { return _enemyCount; } }
    public Chars EnemyID { get { return _enemyID; } }
    public Chests ChestID { get { return _chestID; } }
}
