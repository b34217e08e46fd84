/*
 * Describes levels. Each DataLevel holds a level number, its time, enemy interval bounds, a
 * multiplier and a list of DataLineChest entries, each pairing a chest ID with a percent. Chest
 * lists come from a JSON array through SetData, or from another level through SetDataCopy, which
 * CreateCopyNext uses to derive a later level from an earlier one.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using SimpleJSON;

// хранит данные хестика для уровней
[System.Serializable]
public class DataLineChest
{

	[SerializeField] private Chests _chestID;
	[SerializeField] private float _percent;
	/// <summary>
	/// This flag is runtime only: neither loader sets it, so every new entry starts false.
	/// </summary>
	[SerializeField] private bool _chestTaken;

	public DataLineChest()
	{
	}

	//////////////////////////////////////////////////////////////////////////////// CONTENT

	public static DataLineChest Create(Chests chestID, float percent)
	{
		var dChest = new DataLineChest();
		dChest._chestID = chestID;
		dChest._percent = percent;
		return dChest;
	}

	///////////////////////////////////////////////////////////////////////////////////////////// GETTERS

	public Chests ChestID
	{
		get { return _chestID; }
	}

	public float Percent
	{
		get { return _percent; }
	}

	public bool ChestTaken
	{
		get { return _chestTaken; }
		set { _chestTaken = value; }
	}
}

[System.Serializable]
public class DataLevel
{

	[SerializeField] private int _level; // номер уровня
	[SerializeField] private int _time; // время на уровень
	[SerializeField] private float _enemyStartInterval; // начало interval'a враждебных
	[SerializeField] private float _eneyEndInterval; // конец interval'a враждебных
	[SerializeField] private float _enemyMultiplier; // проценты появления враждебных чаров

	/// <summary>
	/// Unlike the fields above, this list has no SerializeField attribute, so Unity does not
	/// serialize it. It stays null until SetData or SetDataCopy runs.
	/// </summary>
	private List<DataLineChest> _arrayDataChest; // список хестов

	public DataLevel()
	{
	}

	//////////////////////////////////////////////////////////////////////////////// CONTENT

	public static DataLevel Create(int level, int time, float enemyStartInterval, float eneyEndInterval, float enemyMultiplier)
	{
		var dLevel = new DataLevel();

		dLevel._level = level;
		dLevel._time = time;
		dLevel._enemyStartInterval = enemyStartInterval;
		dLevel._eneyEndInterval = eneyEndInterval;
		dLevel._enemyMultiplier = enemyMultiplier;

		return dLevel;
	}

	/// <summary>
	/// Time grows 3 seconds per level past the source, so level 10 at 60 s copied to level 13 gives
	/// 69 s. Enemy intervals and multiplier are copied from the source. The source's chest list must
	/// be set.
	/// </summary>
	public static DataLevel CreateCopyNext(int level, DataLevel dataLevel)
	{
		var dLevel = new DataLevel();
		dLevel._level = level;

		// If the source has a higher level, delta is negative and the copy's time shrinks by 3 s
		// per level.
		int delta = level - dataLevel.Level;
		dLevel._time = dataLevel.Time + (delta * 3);//+ 3 секунды
		dLevel._enemyStartInterval = dataLevel.EnemyStartInterval;
		dLevel._eneyEndInterval = dataLevel.EnemyEndInterval;
		dLevel._enemyMultiplier = dataLevel.EnemyMultiplier;
		dLevel.SetDataCopy(dataLevel.ArrayDataChest);

		return dLevel;
	}

	public void SetDataCopy(List<DataLineChest> array)
	{
		this._arrayDataChest = new List<DataLineChest>();
		// Each entry is rebuilt instead of shared. The copy's ChestTaken flags therefore start
		// false, and changing them never touches the source list.
		foreach (DataLineChest dChest in array)
		{
			this._arrayDataChest.Add(DataLineChest.Create(dChest.ChestID, dChest.Percent));
		}
	}

	public void SetData(JSONArray arrayChestsJSON)
	{
		// This replaces any earlier list.
		this._arrayDataChest = new List<DataLineChest>();
		Chests chestID;
		foreach (JSONNode nObj in arrayChestsJSON)
		{
			// Each element needs a "chestID" string matching a Chests name, because Enum.Parse
			// throws otherwise, and a "percent" number.
			chestID = (Chests)System.Enum.Parse(typeof(Chests), (string)nObj["chestID"]);
			_arrayDataChest.Add(DataLineChest.Create(chestID, nObj["percent"].AsFloat));
		}
	}

	///////////////////////////////////////////////////////////////////////////////////////////// GETTERS

	public List<DataLineChest> ArrayDataChest
	{
		get { return _arrayDataChest; }
	}

	public int Level
	{
		get { return _level; }
	}

	public int Time
	{
		get { return _time; }
	}

	public float EnemyStartInterval
	{
		get { return _enemyStartInterval; }
	}

	public float EnemyEndInterval
	{
		get { return _eneyEndInterval; }
	}

	public float EnemyMultiplier
	{
		get { return _enemyMultiplier; }
	}

}
