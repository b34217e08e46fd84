/*
 * Holds one boost's remaining time, price and flags, and saves its time, permanent flag and
 * free-boost flag in PlayerPrefs under keys built from the boost ID. Create restores these values.
 * EnterFrame counts the time down through the CurrentTime setter, which clamps the value, sets
 * ACTIVE or PASSIVE and saves when the time reaches zero.
 */
using UnityEngine;
using System;


[System.Serializable]
public class DataBoost
{

	[SerializeField] private Boosts _boostID;
	[SerializeField] private BoostState _state;
	[SerializeField] private string _name;
	[SerializeField] private int _priceInCoins;
	[SerializeField] private float _currentTime;
	[SerializeField] private bool _hasFreeBoost;
	[SerializeField] private bool _isPermanent;


	public DataBoost()
	{
	}

	///////////////////////////////////////////////////////////////////////////////////////////// CONTENT

	public static DataBoost Create(Boosts boostID, string name, int priceInCoins)
	{
		var dataBoost = new DataBoost();
		dataBoost._boostID = boostID;
		dataBoost._name = name;
		dataBoost._priceInCoins = priceInCoins;

		// Stored times of 0.2 s or less count as expired and become 0.
		float currTime = PlayerPrefs.GetFloat("Boost_" + boostID.ToString());
		if (currTime <= 0.2f)
		{
			currTime = 0;
		}
		// This flag is read before CurrentTime is assigned because the setter checks it: a
		// permanent boost only turns ACTIVE and its time stays 0.
		dataBoost._isPermanent = PlayerPrefs.GetInt("BoostPermanent_" + boostID.ToString()) == 1 ? true : false;
		dataBoost.CurrentTime = currTime;
		// A missing key reads as 0, so the free boost stays available until UseFreeBoost stores
		// -1.
		dataBoost._hasFreeBoost = PlayerPrefs.GetInt("BoostFirst_" + boostID.ToString()) == -1 ? false : true;
		return dataBoost;
	}

	public void SetData(string name, int priceInCoins)
	{
		_name = name;
		_priceInCoins = priceInCoins;
	}

	public void MakePermanent()
	{
		_isPermanent = true;
		_state = BoostState.ACTIVE;
		PlayerPrefs.SetInt("BoostPermanent_" + _boostID.ToString(), 1);
	}
	///////////////////////////////////////////////////////////////////////////////////////////// GETTERS

	public string Name
	{
		get { return _name; }
	}

	public int PriceInCoins
	{
		get { return _priceInCoins; }
	}

	public static string FormatedTime(float totalSeconds)
	{
		// Example: 125.7 s truncates to 125, which is 2 minutes and 5 seconds, formatted as
		// "2:05".
		int totalSec = (int)totalSeconds;
		int minutes = totalSec / 60;
		int sec = totalSec - (minutes * 60);

		string timeStr = minutes + ":";
		if (sec < 10)
		{
			timeStr = timeStr + "0" + sec.ToString();
		}
		else
		{
			timeStr = timeStr + sec;
		}
		return timeStr;
	}

	///////////////////////////////////////////////////////////////////////////////////////////// SETTERS

	public float CurrentTime
	{
		get { return _currentTime; }
		set
		{
			if (_isPermanent)
			{
				_state = BoostState.ACTIVE;
			}
			else
			{
				if (value <= 0 && _state != BoostState.PASSIVE)
				{
					_currentTime = 0;
					_state = BoostState.PASSIVE;
					SaveTime();
				}
				else
				{
					if (0 < value)
					{
						_state = BoostState.ACTIVE;
						// Time is capped at 600 s, so 580 s plus one minute gives 600, not 640.
						if(value > 600)
						{
							value = 600;
						}
						_currentTime = value;
					}
				}
			}
		}
	}

	public void AddSeconds(float seconds)
	{
		CurrentTime += seconds;
		SaveTime();
	}

	public void AddMinutes(int minutes)
	{
		CurrentTime += minutes * 60;
		SaveTime();
	}

	public void SaveTime()
	{
		PlayerPrefs.SetFloat("Boost_" + _boostID.ToString(), _currentTime);
	}

	public void EnterFrame()
	{
		if (0 < _currentTime && _isPermanent == false)
		{
			CurrentTime -= Time.deltaTime;
		}
	}

	public static int TotalDots(float time)
	{
		// There is one dot per started minute: 125 s is 2 full minutes plus 5 s, so 3 dots, while
		// 120 s gives 2.
		int dots = (int)(time / 60);
		float r = time - (60 * dots);

		if (0 < r)
		{
			dots++;
		}
		return dots;
	}

	public static float LastDotAlpha(float time)
	{
		int dots = (int)(time / 60);
		float r = time - (60 * dots);
		if (0 < r)
		{
			// This is the filled share of the last minute: 125 s leaves 5 s, giving 5 / 60 ≈
			// 0.083. Whole minutes give 1.
			return (r / 60);
		}
		return 1;
	}

	public void UseFreeBoost()
	{
		if (_hasFreeBoost)
		{
			_hasFreeBoost = false;
			ManagerGame.Instance.Player.AddTimeToBoost(BoostID, 1);//одна минута по ТЗ
			// Storing -1 keeps Create from restoring the free boost on later loads.
			PlayerPrefs.SetInt("BoostFirst_" + _boostID.ToString(), -1);
		}
	}

	public bool IsReadyToBuyPermanentBoost
	{
		get
		{
			// This is true once more than 540 s remain.
			return (_currentTime / 60) > 9;
		}
	}

	public bool IsPermanent
	{
		get
		{
			return _isPermanent;
		}
	}

	public bool HasFreeBoost
	{
		get
		{
			return _hasFreeBoost;
		}
	}

	public BoostState State
	{
		get
		{
			return _state;
		}
	}

	public Boosts BoostID
	{
		get { return _boostID; }
	}
}
