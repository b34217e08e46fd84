/*
 * Shows one character's health and mana bars and an upgrade button with its price, and runs the
 * paid upgrade. SetData builds two stat sets from the same base hero stats: one is scaled by the
 * multiplier for the base level, the other by the multiplier for base plus additional level.
 * UpdateData then pushes both sets, the button state and the prices into the child widgets.
 * SetData must run before any other member, because they all read the stored character and stats.
 * A successful purchase runs Upgrade, which rescales the second set, refreshes the panel and
 * raises CallBack_Upgrade.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Debug = UnityEngine.Debug;

public class PanelCharStats : MonoBehaviour 
{
	public PanelProgresBar Panel_ProgresBar_Health;
	public PanelProgresBar Panel_ProgresBar_Mana;

	public ButtonUpgrade Panel_LevelUp;

	[SerializeField] private DataChar _dataChar = null;
	[SerializeField] private DataHeroLiveStats _dataHeroStatsDefault = null;
	[SerializeField] private DataHeroLiveStats _dataHeroStatsWithExtra = null;

	public Action CallBack_Upgrade;
	
	/// <summary>
	/// Both stat sets start from the same base stats, so the health and mana bars can show the
	/// current level and the boosted level side by side.
	/// </summary>
	public void SetData(DataChar dataChar)
	{
		_dataChar = dataChar;

		float charMult;
		//default
		int dataLevel = _dataChar.Level;
		var baseCharacterStats = ManagerGame.Instance.GetHeroStats(_dataChar.StatsType);
		_dataHeroStatsDefault = DataHeroLiveStats.Create(baseCharacterStats);
		
		charMult = ManagerGame.Instance.CharMult(dataLevel);
		_dataHeroStatsDefault.MultiplyPower(charMult);

		//with extra
		_dataHeroStatsWithExtra = DataHeroLiveStats.Create(baseCharacterStats);
		dataLevel = _dataChar.Level + _dataChar.LevelAdditional;
		charMult = ManagerGame.Instance.CharMult(dataLevel);
		_dataHeroStatsWithExtra.MultiplyPower(charMult);
		
		UpdateData();
	}
	
	/// <summary>
	/// The default stat set is not rescaled here, only the set that includes LevelAdditional.
	/// </summary>
	private void Upgrade()
	{
		ManagerSounds.PlayEffect("fx_success2");
		_dataChar.Upgrade();
		
		int dataLevel = _dataChar.Level + _dataChar.LevelAdditional;
		float charMult = ManagerGame.Instance.CharMult(dataLevel);
		
		// MultiplyPower scales the base stats, so the new level's multiplier replaces the old one,
		// as in SetData.
		_dataHeroStatsWithExtra.MultiplyPower(charMult);
		Panel_LevelUp.AnimateLevelUp();
		UpdateData();
		
		// PanelChars subscribes here to refresh the matching scroll item after an upgrade.
		if (CallBack_Upgrade != null)
			CallBack_Upgrade();
	}

	/// <summary>
	/// StatsBuyWith equal to 1 means the upgrade is paid in coins; any other value means crystals.
	/// The currency is subtracted here and not by the TryToBuy call. Any result other than OK or
	/// NO_MONEY does nothing.
	/// </summary>
	public void Trigger_ButtonClick_TryBuy()
	{
		if (_dataChar == null)
		{
			return;
		}
		
		if (ManagerGame.StatsBuyWith == 1)
		{
			BuyState buyState = ManagerGame.Instance.TryToBuyByCoins(CoinPrice);

			if (buyState == BuyState.OK)
			{
				ManagerGame.Instance.Player.SubCoins(CoinPrice);
				Upgrade();
			}
			else if (buyState == BuyState.NO_MONEY)
			{
				Shop.OnProductPurchaseNotEnoughCoins();
			}
		}
		else
		{
			BuyState buyState = ManagerGame.Instance.TryToBuyByCrystals(CrystalPrice);

			if (buyState == BuyState.OK)
			{
				ManagerGame.Instance.Player.SubCrystals(CrystalPrice);
				Upgrade();
			}
			else if (buyState == BuyState.NO_MONEY)
			{
				Shop.OnProductPurchaseNotEnoughCrystals();
			}
		}
	}
	
	public void ShowUpgradeButton()
	{
		Panel_LevelUp.AnimateState(ButtonState);
	}

	public void HideUpgradeButton()
	{
		// -1 is the same value ButtonState returns when no upgrade is available.
		Panel_LevelUp.AnimateState(-1);
	}

	public void UpdateData()
	{
		Panel_LevelUp.SetState(ButtonState);
		
		Panel_LevelUp.SetPriceWithType(CoinPrice, CrystalPrice,ManagerGame.StatsBuyWith);
		
		Panel_ProgresBar_Health.SetProgress(_dataHeroStatsDefault.health, _dataHeroStatsWithExtra.health, ManagerGame.Instance.GameStats.MaxPlayerHealth);
		Panel_ProgresBar_Mana.SetProgress(_dataHeroStatsDefault.mana, _dataHeroStatsWithExtra.mana, ManagerGame.Instance.GameStats.MaxPlayerMana);
	}

	/// <summary>
	/// Returns -1 when the next level would exceed the level table or the character is not opened,
	/// 0 when the player's level is too low, and 1 when the upgrade can be bought. Example: Level 3
	/// and LevelAdditional 1 give next level 5; a table of 4 levels gives -1; player level 3 gives
	/// 3+1 &lt; 5, so 0; player level 4 gives 1.
	/// </summary>
	public int ButtonState
	{
		get
		{
			int level = (_dataChar.Level + _dataChar.LevelAdditional + 1); //next Char level
					
			if (ManagerGame.Instance._arrayLevels.Count < level)
			{
				return -1;
			}
			else
			{
				if (_dataChar.ProductState == ProductStates.Opened)
				{
					if (ManagerGame.Instance.Player.Level + 1 < level)
					{
						return 0;
					}
	
					return 1;
				}
			}
			
			return -1;
		}
	}

	public int CoinPrice
	{
		get
		{
			int level = (_dataChar.Level + _dataChar.LevelAdditional);
			
			// Example: cost multiplier 2, costGold 100 and upgrade multiplier 1.5 give 2*100/4 =
			// 50, then 75; the int cast truncates any fraction.
			float price = ManagerGame.Instance.GameStats.arrayCharCostsMultiplier[level] * _dataHeroStatsDefault.costGold / 4.0f;
			price *= ManagerGame.Instance.GameStats.arrayCharUpgradeCostsMultiplier[level];
			
			return (int) price;
		}
	}
	
	public int CrystalPrice
	{
		get
		{
			int level = (_dataChar.Level + _dataChar.LevelAdditional);

			float price = ManagerGame.Instance.GameStats.arrayCharCostsMultiplier[level] * _dataHeroStatsDefault.costCrystals / 4.0f;
			price *= ManagerGame.Instance.GameStats.arrayCharUpgradeCostsMultiplier[level];
			
			// Rounded up rather than truncated, so 2*5/4 = 2.5 with upgrade multiplier 1 costs 3
			// crystals.
			return (int) (Math.Ceiling(price));
		}
	}
}
