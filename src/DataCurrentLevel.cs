/*
 * Tracks the current level and which of its chest lines are taken, saving each taken flag in
 * PlayerPrefs under a key built from the chest's percent. Create runs Init, which loads the saved
 * level and restores the flags; Init must run before any other member reads _dataLevel.
 */
using System;
using UnityEngine;


[Serializable]
public class DataCurrentLevel
{

    [SerializeField] private DataLevel _dataLevel;

    public static DataCurrentLevel Create()
    {
        DataCurrentLevel dataCurrentLevel = new DataCurrentLevel();
        dataCurrentLevel.Init();

        return dataCurrentLevel;
    }

    public void Init()
    {
        int currentPlayerLevel = PlayerPrefs.GetInt("PlayerLevel");

        _dataLevel = ManagerGame.Instance.GetDataLevel(currentPlayerLevel);

        for (int i = 0; i < _dataLevel.ArrayDataChest.Count; i++)
        {
            DataLineChest dataChest = _dataLevel.ArrayDataChest[i];
            // The key uses the percent scaled by 100 and truncated, e.g. 0.5 gives ChestTaken_50;
            // every method builds it the same way so keys match.
            int percent = (int)(dataChest.Percent * 100f);
            dataChest.ChestTaken = PlayerPrefs.GetInt($"ChestTaken_{percent}") == 1 ? true : false;
        }
    }


    public void TakeLineChest(float percent)
    {
        int linePercent = (int)(percent * 100f);

        for (int i = 0; i < _dataLevel.ArrayDataChest.Count; i++)
        {
            int chestPercent = (int)( _dataLevel.ArrayDataChest[i].Percent * 100f );

            // Only the first chest whose scaled percent matches is marked and saved; a percent
            // with no chest changes nothing.
            if (chestPercent == linePercent)
            {
                _dataLevel.ArrayDataChest[i].ChestTaken = true;

                PlayerPrefs.SetInt($"ChestTaken_{linePercent}", 1);

                return;
            }
        }
    }


    public void ClearAll()
    {
        for (int i = 0; i < _dataLevel.ArrayDataChest.Count; i++)
        {
            int percent = (int)(_dataLevel.ArrayDataChest[i].Percent * 100f);

            PlayerPrefs.DeleteKey($"ChestTaken_{percent}");
        }
    }

    public bool SetNewLevel(int level)
    {
    
        DataLevel dataLevel = ManagerGame.Instance.GetDataLevel(level);
        
        if (dataLevel != null)
        {
            // Keys hold no level number, so the old level's keys are deleted before switching; a
            // null level leaves everything as is and returns false.
            ClearAll();

            _dataLevel = dataLevel;

            return true;
        }

        return false;

    }

    
    public int Level => _dataLevel.Level;

    public DataLevel CurrentDataLevel => _dataLevel;
}
