/*
 * Describes one won chest and stores it in PlayerPrefs under three keys suffixed with its list
 * index: won type, chest ID and, for task and level chests, a data string joined with '_'. Each
 * factory fills a new object and writes its keys at the given index. Init reads an object back
 * from those keys and ClearAll deletes them. DataPlayer keeps the indices consecutive when a chest
 * is removed.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DataWonChest
{

	/// <summary>
	/// This is the key suffix used by Init and ClearAll, so it must match the chest's position in
	/// the saved list.
	/// </summary>
	[SerializeField] private int _index;
	[SerializeField] private ChestWonType _wonType;
	[SerializeField] private Chests _chestID;
	[SerializeField] private string _locationID;
	[SerializeField] private Chars _enemyID;
	[SerializeField] private int _completionScore;
	[SerializeField] private int _level;
	[SerializeField] private float _chestPercent;


	public DataWonChest()
	{
	}

	public static DataWonChest CreateDataWonChestWithIndex(int index)
	{
		DataWonChest dataWonChest = new DataWonChest();
		dataWonChest.Init(index);
		return dataWonChest;
	}

	public static DataWonChest CreateDataWonChestAd(int index, Chests ChestID)
	{
		DataWonChest dataWonChest = new DataWonChest();

		dataWonChest._index = index;
		dataWonChest._wonType = ChestWonType.Ads;
		dataWonChest._chestID = ChestID;

		// Ad and purchase chests carry no extra data, so no data key is written for them.
		PlayerPrefs.SetString("WonChest_WonType_" + index, dataWonChest._wonType.ToString());
		PlayerPrefs.SetString("WonChest_ChestID_" + index, dataWonChest._chestID.ToString());

		return dataWonChest;
	}

	public static DataWonChest CreateDataWonChestBuy(int index, Chests ChestID)
	{
		DataWonChest dataWonChest = new DataWonChest();

		dataWonChest._index = index;
		dataWonChest._wonType = ChestWonType.Buy;
		dataWonChest._chestID = ChestID;

		PlayerPrefs.SetString("WonChest_WonType_" + index, dataWonChest._wonType.ToString());
		PlayerPrefs.SetString("WonChest_ChestID_" + index, dataWonChest._chestID.ToString());

		return dataWonChest;
	}

	public static DataWonChest CreateDataWonChestForTask(int index, DataTaskLive dataTask)
	{
		DataWonChest dataWonChest = new DataWonChest();

		dataWonChest._index = index;
		dataWonChest._wonType = ChestWonType.Task;
		dataWonChest._chestID = dataTask.ChestID;
		dataWonChest._locationID = dataTask.LocationID;
		dataWonChest._enemyID = dataTask.EnemyID;
		// The completion score is taken from the task's enemy total count.
		dataWonChest._completionScore = dataTask.EnemyTotalCount;

		PlayerPrefs.SetString("WonChest_WonType_" + index, dataWonChest._wonType.ToString());
		PlayerPrefs.SetString("WonChest_ChestID_" + index, dataWonChest._chestID.ToString());
		// Stores location, enemy name and score in that order; Init's Task branch reads them back
		// by position.
		PlayerPrefs.SetString("WonChest_Data_" + index, dataWonChest._locationID + "_" + dataWonChest._enemyID + "_" + dataWonChest._completionScore);

		return dataWonChest;
	}

	public static DataWonChest CreateDataWonChestForLevel(int index, Chests ChestID, int level, float chestPercent)
	{
		DataWonChest dataWonChest = new DataWonChest();

		dataWonChest._index = index;
		dataWonChest._wonType = ChestWonType.Level;
		dataWonChest._chestID = ChestID;
		dataWonChest._level = level;
		dataWonChest._chestPercent = chestPercent;

		PlayerPrefs.SetString("WonChest_WonType_" + index, dataWonChest._wonType.ToString());
		PlayerPrefs.SetString("WonChest_ChestID_" + index, dataWonChest._chestID.ToString());
		// Example: level 5 with a percent of 0.5 is stored as "5_0.5" and read back as 5 and 0.5.
		PlayerPrefs.SetString("WonChest_Data_" + index, dataWonChest._level + "_" + dataWonChest._chestPercent);

		return dataWonChest;
	}

	public void Init(int index)
	{
		_index = index;

		string wonType = PlayerPrefs.GetString("WonChest_WonType_" + index);
		// The type and chest ID keys must exist, because Enum.Parse throws on names it can't
		// match.
		this._wonType = (ChestWonType)Enum.Parse(typeof(ChestWonType), wonType);

		string chestID = PlayerPrefs.GetString("WonChest_ChestID_" + index);
		this._chestID = (Chests)Enum.Parse(typeof(Chests), chestID);
		char[] separator = { '_' };
		var wonChestData = PlayerPrefs.GetString("WonChest_Data_" + index);

		// For Ads and Buy chests the data key is not parsed, and the other fields keep their
		// current values.
		if (this._wonType == ChestWonType.Task)
		{
			string[] parts = wonChestData.Split(separator);
			this._locationID = parts[0];
			this._enemyID = (Chars)System.Enum.Parse(typeof(Chars), parts[1]);
			this._completionScore = System.Convert.ToInt32(parts[2]);
		}
		else
		if (this._wonType == ChestWonType.Level)
		{
			string[] parts = wonChestData.Split(separator);
			this._level = System.Convert.ToInt32(parts[0]);
			this._chestPercent = (float)System.Convert.ToDouble(parts[1]);
		}
	}

	public void ClearAll()
	{
		// Deletes by the stored index, so calling this before Init changes the index clears the
		// old slot.
		PlayerPrefs.DeleteKey("WonChest_WonType_" + _index);
		PlayerPrefs.DeleteKey("WonChest_ChestID_" + _index);
		PlayerPrefs.DeleteKey("WonChest_Data_" + _index);
	}

	public int Index
	{
		get { return _index; }
	}

	public ChestWonType WonType
	{
		get { return _wonType; }
	}

	public Chests ChestID
	{
		get { return _chestID; }
	}
	public string LocationID
	{
		get { return _locationID; }
	}
	public Chars EnemyID
	{
		get { return _enemyID; }
	}
	public int CompletionScore
	{
		get { return _completionScore; }
	}
	public int Level
	{
		get { return _level; }
	}
	public float ChestPercent
	{
		get { return _chestPercent; }
	}
}
