/*
 * Keeps the player's progress: chosen character, wand, spell and school, level, scores, coins,
 * crystals, boosts and won chests. Most values are written to PlayerPrefs as they change. Coins
 * and crystals are also mirrored in EncryptedData, a JSON file in the persistent data path, and
 * InitContent reads them back from there. Create builds a new player and InitContent restores a
 * saved one; both call EncryptedData.LoadData first, because every coin and crystal change writes
 * through EncryptedData.Instance. Changes are announced through Shop callbacks, ManagerAnalytics
 * and the callBackBoosts delegate.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;

// класс для зашифрованных данных
[System.Serializable]
public class EncryptedData
{
	public int encCoins = 0;
	public int encCrystals = 0;
	public bool isFake = false;
	public static bool isFakeStatic = false;

	private static string pathData = string.Empty;

	public static EncryptedData Instance { get { return _instance; } }
	private static EncryptedData _instance;

	public static void LoadData()
	{
		// LoadData must run before SaveData, which writes to this path.
		pathData = Application.persistentDataPath + "/dt1.dat";

		int coins = PlayerPrefs.GetInt("PlayerCoins");
		int crystals = PlayerPrefs.GetInt("PlayerCrystals");
		bool fake = false;

		// кидание золота для проверки
		if (1000000 <= crystals)
		{
			// At one million crystals or more, the prefs balances are reset to 0 and isFake is
			// set. Only the branch that creates a new file copies that flag into the instance.
			PlayerPrefs.SetInt("PlayerCoins", 0);
			PlayerPrefs.SetInt("PlayerCrystals", 0);
			fake = true;
			coins = 0;
			crystals = 0;
		}

		try
		{
			if (!File.Exists(pathData))
			{
				_instance = new EncryptedData();
				_instance.encCoins = coins;
				_instance.encCrystals = crystals;
				_instance.isFake = fake;
				File.WriteAllText(pathData, JsonUtility.ToJson(_instance));
			}
			else
			{
				// An existing file takes precedence: its coins, crystals and isFake replace the
				// prefs values read above.
				_instance = JsonUtility.FromJson<EncryptedData>(File.ReadAllText(pathData));
			}
		}
		catch (System.IO.IOException)
		{
			_instance = null;
		}
		catch (System.ArgumentException)
		{
			_instance = null;
		}

		// After a read or write failure, the balances fall back to the prefs values, with isFake
		// false.
		if (_instance == null)
		{
			_instance = new EncryptedData();
			_instance.encCoins = coins;
			_instance.encCrystals = crystals;
		}

		isFakeStatic = _instance.isFake;
	}

	public static void SaveData()
	{
		// Does nothing before LoadData has created an instance. Write failures are ignored.
		if (_instance == null)
		{
			return;
		}

		try
		{
			File.WriteAllText(pathData, JsonUtility.ToJson(_instance));
		}
		catch (System.IO.IOException)
		{
		}
	}
}

[System.Serializable]
public class DataPlayer
{

	[SerializeField] private Chars _charID;
	[SerializeField] private Wands _wandID;
	[SerializeField] private Spells _spellID;
	[SerializeField] private Schools _schoolID;
	[SerializeField] private int _currentScore;
	[SerializeField] private int _bestScore;
	[SerializeField] private int _reviveCount;
	[SerializeField] private int _coins;
	[SerializeField] private int _crystals;


	[SerializeField] private int _level = 1;

	/// <summary>
	/// Each AddBoost call adds one entry here. The four fields below point to the same objects for
	/// direct access.
	/// </summary>
	[SerializeField] public List<DataBoost> arrayBoosts;
	[SerializeField] public DataBoost dataBoostX2;
	[SerializeField] public DataBoost dataBoostBigWand;
	[SerializeField] public DataBoost dataBoostShield;
	[SerializeField] public DataBoost dataBoostPowerShot;
	/// <summary>
	/// Invoked with ACTIVE when time is added to an active boost, and with PASSIVE when a boost
	/// runs out in EnterFrame.
	/// </summary>
	public System.Action<Boosts, BoostState> callBackBoosts;

	[SerializeField] private List<DataWonChest> _arrayDataWonChest;

	public DataPlayer()
	{
	}

	///////////////////////////////////////////////////////////////////////////////////////////// CONTENT

	public static DataPlayer Create()
	{
		EncryptedData.LoadData();

		DataPlayer dataPlayer = new DataPlayer();
		// AddLevel(0) keeps the level at 1 but still stores it and reports a progression start.
		// The 150 coins are added to a zero balance.
		dataPlayer.AddLevel(0);//1 level
		dataPlayer.AddCoins(150);
		dataPlayer.AddCrystals(0);//0 crystals
		dataPlayer.arrayBoosts = new List<DataBoost>();
		dataPlayer._arrayDataWonChest = new List<DataWonChest>();
		return dataPlayer;
	}

	public void SetFirstData(Schools schoolID, Chars charID, Wands wandID, Spells spellID)
	{
		this.CharID = charID;
		this.WandID = wandID;
		this.SpellID = spellID;
		this.SchoolID = schoolID;
	}

	public void InitContent()
	{
		// EncryptedData is loaded first because the coin and crystal balances below come from it,
		// not from PlayerPrefs. The saved character, wand, spell and school names must exist,
		// since Enum.Parse throws on a name it can't match.
		EncryptedData.LoadData();

		// проверка сейва
		this._charID = (Chars)Enum.Parse(typeof(Chars), PlayerPrefs.GetString("CurrentChar"));
		this._wandID = (Wands)Enum.Parse(typeof(Wands), PlayerPrefs.GetString("CurrentWand"));
		this._spellID = (Spells)Enum.Parse(typeof(Spells), PlayerPrefs.GetString("CurrentSpell"));
		this._schoolID = (Schools)Enum.Parse(typeof(Schools), PlayerPrefs.GetString("PlayerSchool"));
		this._level = PlayerPrefs.GetInt("PlayerLevel");
		this._coins = EncryptedData.Instance.encCoins;
		this._crystals = EncryptedData.Instance.encCrystals;

		this._bestScore = PlayerPrefs.GetInt("BestScore");

		// Boosts start empty and must be added again through AddBoost. Won chests are rebuilt from
		// their stored indices, 0 to count - 1.
		this.arrayBoosts = new List<DataBoost>();
		this._arrayDataWonChest = new List<DataWonChest>();
		int count = PlayerPrefs.GetInt("WonChests");
		for (int i = 0; i < count; i++)
		{
			_arrayDataWonChest.Add(DataWonChest.CreateDataWonChestWithIndex(i));
		}
	}

	public void NewGame()
	{
		_currentScore = 0;
		_reviveCount = 0;
	}

	/////////////////////////////////////////////////////////////////////////////////////////////  GAME PLAY

	public int ReviveCount
	{
		get { return _reviveCount; }
	}

	public void AddRevive()
	{
		_reviveCount++;
	}

	public bool AddScore()
	{
		_currentScore++;

		// Returns true only on the increment that sets a new best, which is stored at once.
		if (_bestScore < _currentScore)
		{
			_bestScore = _currentScore;
			PlayerPrefs.SetInt("BestScore", _bestScore);
			return true;
		}
		return false;
	}

	public int CurrentScore
	{
		get { return _currentScore; }
	}

	public int BestScore
	{
		get { return _bestScore; }
	}

	/////////////////////////////////////////////////////////////////////////////////////////////  CHESTS

	public void AddChestForAds(Chests ChestID)
	{
		ManagerAnalytics.Analytics_ChestGained(ManagerGame.Instance.ChestIndexForAnalytics(ChestID), "video");

		// The new chest takes the current count as its index, so its keys land just past the last
		// stored chest. The count is stored after that.
		_arrayDataWonChest.Add(DataWonChest.CreateDataWonChestAd(_arrayDataWonChest.Count, ChestID));
		PlayerPrefs.SetInt("WonChests", _arrayDataWonChest.Count);
	}

	public void AddChestForBuy(Chests ChestID)
	{
		ManagerAnalytics.Analytics_ChestGained(ManagerGame.Instance.ChestIndexForAnalytics(ChestID), "shop");
		_arrayDataWonChest.Add(DataWonChest.CreateDataWonChestBuy(_arrayDataWonChest.Count, ChestID));
		PlayerPrefs.SetInt("WonChests", _arrayDataWonChest.Count);
	}

	public void AddChestForTask(DataTaskLive dataTask)
	{
		ManagerAnalytics.Analytics_ChestGained(ManagerGame.Instance.ChestIndexForAnalytics(dataTask.ChestID), "task");
		_arrayDataWonChest.Add(DataWonChest.CreateDataWonChestForTask(_arrayDataWonChest.Count, dataTask));
		PlayerPrefs.SetInt("WonChests", _arrayDataWonChest.Count);
	}

	public void AddChestForLevel(Chests ChestID, int level, float chestPercent)
	{
		ManagerAnalytics.Analytics_ChestGained(ManagerGame.Instance.ChestIndexForAnalytics(ChestID), "pickup");
		_arrayDataWonChest.Add(DataWonChest.CreateDataWonChestForLevel(_arrayDataWonChest.Count, ChestID, level, chestPercent));
		PlayerPrefs.SetInt("WonChests", _arrayDataWonChest.Count);
	}

	public DataWonChest GetTaskChest()
	{
		for (int i = 0; i < _arrayDataWonChest.Count; i++)
		{
			if (_arrayDataWonChest[i].WonType == ChestWonType.Task)
				return _arrayDataWonChest[i];
		}
		return null;
	}

	public DataWonChest GetChestAt(int index)
	{
		// Returns null for an index at or past the end of the list.
		if (index < _arrayDataWonChest.Count)
		{
			return _arrayDataWonChest[index];
		}
		return null;
	}

	public DataWonChest GetLastChest()
	{
		if (_arrayDataWonChest.Count > 0)
		{
			return _arrayDataWonChest[_arrayDataWonChest.Count - 1];
		}
		return null;
	}

	/// <summary>
	/// удаление сундука из списка
	/// </summary>
	public void RemoveWonChest(DataWonChest dataWonChest)
	{
		int index = _arrayDataWonChest.IndexOf(dataWonChest);
		// Deletes the removed chest's own keys before the shift below refills its slot.
		dataWonChest.ClearAll();
		_arrayDataWonChest.Remove(dataWonChest);
		// The chests after it move down one index, keys included, so the stored indices stay
		// 0 to count - 1.
		for (int i = index; i < _arrayDataWonChest.Count; i++)
		{
			// The copy must come before ClearAll. The chest now at i still carries its old index i
			// + 1, so ClearAll deletes the keys at i + 1 that this copy reads, and Init(i) then
			// reloads from slot i. After the last pass, the old top slot is left empty.
			foreach (string key in new[] { "WonChest_WonType_", "WonChest_ChestID_", "WonChest_Data_" })
				PlayerPrefs.SetString(key + i, PlayerPrefs.GetString(key + (i + 1)));
			_arrayDataWonChest[i].ClearAll();
			_arrayDataWonChest[i].Init(i);
		}
		// The count and the chest-count callback come after the shift, so listeners see the final
		// list.
		PlayerPrefs.SetInt("WonChests", _arrayDataWonChest.Count);
		if (ManagerGame.CallBackUpdateChestCount != null)
		{
			ManagerGame.CallBackUpdateChestCount();
		}
	}

	public int GetWonChestsCount()
	{
		return _arrayDataWonChest.Count;
	}

	/////////////////////////////////////////////////////////////////////////////////////////////  BOOSTS

	public void EnterFrame()
	{
		DataBoost dataBoost;
		// Only ACTIVE boosts tick. A boost that reaches zero on this frame turns PASSIVE and is
		// reported at once; permanent boosts never leave ACTIVE.
		for (int i = 0; i < arrayBoosts.Count; i++)
		{
			dataBoost = arrayBoosts[i];
			if (dataBoost.State == BoostState.ACTIVE)
			{
				dataBoost.EnterFrame();
				if (dataBoost.State == BoostState.PASSIVE && callBackBoosts != null)
				{
					callBackBoosts(dataBoost.BoostID, BoostState.PASSIVE);
				}
			}
		}
	}

	public void AddTimeToBoost(Boosts boostID, float timeValue)
	{
		//start to use boost
		var dataBoost = GetBoostByID(boostID);
		// timeValue is cut to whole minutes, so 1.9 adds 60 s. The boost must already have been
		// added with AddBoost, because GetBoostByID returns null otherwise.
		dataBoost.AddMinutes((int)timeValue);
		BoostState currentState = dataBoost.State;

		// The ACTIVE callback fires after every addition that leaves the boost active, not only
		// when it starts.
		if (currentState == BoostState.ACTIVE && callBackBoosts != null)
		{
			callBackBoosts(dataBoost.BoostID, BoostState.ACTIVE);
		}
	}


	public DataBoost GetBoostByID(Boosts boostID)
	{
		// If IDs are duplicated, the first added boost is returned.
		for (int i = 0; i < arrayBoosts.Count; i++)
		{
			if (arrayBoosts[i].BoostID == boostID)
			{
				return arrayBoosts[i];
			}
		}
		return null;
	}

	public void AddBoost(Boosts boostID, string name, int priceInCoins)
	{
		var dBoost = DataBoost.Create(boostID, name, priceInCoins);
		// Boosts other than these four are kept only in the list.
		if (boostID == Boosts.BIGWAND)
		{
			dataBoostBigWand = dBoost;
		}
		else
		if (boostID == Boosts.POWERSHOT)
		{
			dataBoostPowerShot = dBoost;
		}
		else
		if (boostID == Boosts.SHIELD)
		{
			dataBoostShield = dBoost;
		}
		else if (boostID == Boosts.BONUSX2)
		{
			dataBoostX2 = dBoost;
		}
		this.arrayBoosts.Add(dBoost);
	}

	public void UpdateBoost(Boosts boostID, string name, int priceInCoins)
	{
		var dBoost = GetBoostByID(boostID);
		// Unknown IDs are ignored.
		if (dBoost != null)
		{
			dBoost.SetData(name, priceInCoins);
		}
	}

	public void SaveBoostValues()
	{
		// Writes each boost's current time, which EnterFrame does not save while counting down.
		for (int i = 0; i < arrayBoosts.Count; i++)
		{
			arrayBoosts[i].SaveTime();
		}
	}
	/////////////////////////////////////////////////////////////////////////////////////////////  GETTERS & SETTERS

	public Chars CharID
	{
		get { return _charID; }
		set
		{
			_charID = value;
			PlayerPrefs.SetString("CurrentChar", _charID.ToString());
		}
	}

	public Spells SpellID
	{
		get { return _spellID; }
		set
		{
			_spellID = value;
			PlayerPrefs.SetString("CurrentSpell", _spellID.ToString());
		}
	}

	public Wands WandID
	{
		get { return _wandID; }
		set
		{
			_wandID = value;
			PlayerPrefs.SetString("CurrentWand", _wandID.ToString());
		}
	}

	public Schools SchoolID
	{
		get { return _schoolID; }
		set
		{
			_schoolID = value;
			PlayerPrefs.SetString("PlayerSchool", _schoolID.ToString());
		}
	}

	public int Level
	{
		get { return _level; }
	}

	public void AddLevel(int value)
	{
		// Example: from level 3, AddLevel(1) stores 4 and reports a start of level 4. It then
		// reports a completion of level 3 with the coins gathered in it and resets that tally.
		_level += value;
		PlayerPrefs.SetInt("PlayerLevel", _level);

		ManagerAnalytics.Analytics_ProgressionStart(_level);//game analytic
		if (0 < value)
		{
			ManagerAnalytics.Analytics_ProgressionComplete(_level - 1, PlayerPrefs.GetInt("CoinsInLevel"));//game analytic
		}
		PlayerPrefs.SetInt("CoinsInLevel", 0);

		if (Shop.OnPlayerLevelChanged != null)
		{
			Shop.OnPlayerLevelChanged(_level);
		}
	}

	public int Coins
	{
		get { return _coins; }
	}

	public void AddCoins(int value)
	{
		_coins += value;

		PlayerPrefs.SetInt("PlayerCoins", _coins);
		EncryptedData.Instance.encCoins = _coins;
		EncryptedData.SaveData();

		if (Shop.OnCoinsValueChanged != null)
		{
			Shop.OnCoinsValueChanged(_coins);
		}
	}

	public void AddCoinsFromHit(int value)
	{
		_coins += value;

		// Unlike AddCoins, this does not write the PlayerCoins pref; only EncryptedData holds the
		// new balance. The coins also count toward CoinsInLevel for the completion report in
		// AddLevel.
		EncryptedData.Instance.encCoins = _coins;
		EncryptedData.SaveData();
		// pref
		int coinsForLevel = PlayerPrefs.GetInt("CoinsInLevel");
		PlayerPrefs.SetInt("CoinsInLevel", coinsForLevel + value);

		if (Shop.OnCoinsValueChanged != null)
		{
			Shop.OnCoinsValueChanged(_coins);
		}
	}

	public void SubCoins(int value)
	{
		// The balance is clamped at zero: 30 minus 50 leaves 0 and logs an error.
		_coins -= value;
		if (_coins < 0)
		{
			_coins = 0;
			ManagerMessage.Error("DataPlayer - Can't subtact coins more then user has");
		}

		EncryptedData.Instance.encCoins = _coins;
		EncryptedData.SaveData();

		PlayerPrefs.SetInt("PlayerCoins", _coins);

		if (Shop.OnCoinsValueChanged != null)
		{
			Shop.OnCoinsValueChanged(_coins);
		}
	}

	public int Crystals
	{
		get { return _crystals; }
	}

	public void AddCrystals(int value)
	{
		_crystals += value;

		PlayerPrefs.SetInt("PlayerCrystals", _crystals);
		EncryptedData.Instance.encCrystals = _crystals;
		EncryptedData.SaveData();

		if (Shop.OnCrystalsValueChanged != null)
		{
			Shop.OnCrystalsValueChanged(_crystals);
		}
	}

	public void SubCrystals(int value)
	{
		// Clamped at zero in the same way as SubCoins.
		_crystals -= value;
		if (_crystals < 0)
		{
			_crystals = 0;

			ManagerMessage.Error("DataPlayer - Can't subtact crystals more then user has");
		}

		PlayerPrefs.SetInt("PlayerCrystals", _crystals);
		EncryptedData.Instance.encCrystals = _crystals;
		EncryptedData.SaveData();


		if (Shop.OnCrystalsValueChanged != null)
		{
			Shop.OnCrystalsValueChanged(_crystals);
		}
	}
}
