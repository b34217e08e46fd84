/*
 * Drives a wand's stats panel: a shield label, a mana-regen bar and an upgrade button with its
 * price and state. SetData builds two live-stat sets from the wand's base stats, one scaled by
 * CharMult for Level and one for Level plus LevelAdditional, then calls UpdateData to push them to
 * the UI. SetData has to run first, because ButtonState and both prices read _dataWand and
 * _dataWandStatsDefault. A buy click charges coins or crystals, depending on
 * ManagerGame.StatsBuyWith, and then calls Upgrade. Upgrade plays a sound, rescales the extra set,
 * refreshes the UI, animates the button and invokes CallBack_Upgrade.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class PanelWandStats : MonoBehaviour
{
    #region FIELDS
    [SerializeField]
    private DataWand _dataWand;
    [SerializeField]
    private DataWandLiveStats _dataWandStatsDefault;
    [SerializeField]
    private DataWandLiveStats _dataWandStatsWithExtra;

    public PanelProgresBar Panel_ProgresBar_ManaRegen;
    public Text Text_ShieldValue;

    public ButtonUpgrade Panel_LevelUp;

    public Action CallBack_Upgrade;
    #endregion

    #region DATA
    public void SetData(DataWand dataWand)
    {
        _dataWand = dataWand;

        float mult;
        int level;
        DataWandBaseStats wandStats = ManagerGame.Instance.GetWandStats(_dataWand.StatsType);
        // The label is chosen by manaCostType, which must be 0 to 4: a value of 2 shows "Medium",
        // and any value outside that range throws IndexOutOfRangeException.
        string[] shieldTypes = new string[5] { "Very Low", "Low", "Medium", "High", "Very High" };
        Text_ShieldValue.text = shieldTypes[wandStats.manaCostType];

        _dataWandStatsDefault = DataWandLiveStats.Create(wandStats);

        level = _dataWand.Level;
        mult = ManagerGame.Instance.CharMult(level);
        _dataWandStatsDefault.MultiplyPower(mult);

        _dataWandStatsWithExtra = DataWandLiveStats.Create(wandStats);

        // The extra set counts the bonus levels as well, so the bar can show the bought level and
        // the boosted level side by side.
        level = _dataWand.Level + _dataWand.LevelAdditional;
        mult = ManagerGame.Instance.CharMult(level);
        _dataWandStatsWithExtra.MultiplyPower(mult);

        UpdateData();
    }

    private void Upgrade()
    {
        ManagerSounds.PlayEffect("fx_success2");
        _dataWand.Upgrade();

        // Only the extra set is rescaled here; the default set keeps the multiplier it got in
        // SetData.
        int level = _dataWand.Level + _dataWand.LevelAdditional;
        float mult = ManagerGame.Instance.CharMult(level);
        // MultiplyPower scales the base stats, so the new level's multiplier replaces the old one.
        _dataWandStatsWithExtra.MultiplyPower(mult);

        // UpdateData recomputes the button state and both prices from the new level before the
        // level-up animation plays.
        UpdateData();

        Panel_LevelUp.AnimateLevelUp();

        if (CallBack_Upgrade != null)
            CallBack_Upgrade();
    }
    #endregion

    #region CLICK_BUTTON

    public void Trigger_ButtonClick_TryBuy()
    {
        if (_dataWand == null)
            return;

        // A value of 1 means coins and any other value means crystals; UpdateData passes the same
        // value to SetPriceWithType, so the shown price matches the currency charged.
        if (ManagerGame.StatsBuyWith == 1)
        {
            // TryToBuyByCoins only reports a state, and the coins are subtracted here on SUCCES.
            // Any state other than SUCCES or NO_MONEY does nothing.
            BuyState state = ManagerGame.Instance.TryToBuyByCoins(CoinPrice);

            if (state == BuyState.SUCCES)
            {
                ManagerGame.Instance.Player.SubCoins(CoinPrice);
                Upgrade();
            }
            else if (state == BuyState.NO_MONEY)
            {
                Shop.OnProductPurchaseNotEnoughCoins();
            }
        }
        else
        {
            BuyState state = ManagerGame.Instance.TryToBuyByCrystals(CrystalPrice);

            if (state == BuyState.SUCCES)
            {
                ManagerGame.Instance.Player.SubCrystals(CrystalPrice);
                Upgrade();
            }
            else if (state == BuyState.NO_MONEY)
            {
                Shop.OnProductPurchaseNotEnoughCrystals();
            }
        }
    }

    #endregion


    public void ShowUpgradeButton()
    {
        Panel_LevelUp.AnimateState(ButtonState);
    }

    public void HideUpgradeButton()
    {
        // -1 is the same value ButtonState returns for its hidden case.
        Panel_LevelUp.AnimateState(-1);
    }

    public void UpdateData()
    {
        Panel_LevelUp.SetState(ButtonState);
        Panel_LevelUp.SetPriceWithType(CoinPrice, CrystalPrice, ManagerGame.StatsBuyWith);

        // The bar gets the default regen, the boosted regen and the game-wide MaxManaRegen.
        Panel_ProgresBar_ManaRegen.SetProgress(
            _dataWandStatsDefault.manaRegen,
            _dataWandStatsWithExtra.manaRegen,
            ManagerGame.Instance.GameStats.MaxManaRegen
        );
    }


    /// <summary>
    /// Returns -1 when _arrayLevels has no entry for the next level or the wand is not opened, 0
    /// when the player is too low, and 1 otherwise. For example, Level 3 plus 1 extra gives
    /// requiredLevel 5: a player at level 3 gets levelDiff -1, so 0; a player at level 4 gets 0, so
    /// 1.
    /// </summary>
    public int ButtonState
    {
        get
        {
            int requiredLevel = _dataWand.Level + _dataWand.LevelAdditional + 1;

            if (ManagerGame.Instance._arrayLevels.Count < requiredLevel)
                return -1;

            if (_dataWand.ProductState == ProductStates.Opened)
            {
                int levelDiff = (ManagerGame.Instance.Player.Level + 1) - requiredLevel;
                if (levelDiff < 0)
                    return 0;
                return 1;
            }
            return -1;  // hide
        }
    }

    /// <summary>
    /// The price is costMult[level] * costGold / 4 * upgradeMult[level], truncated, so 2 * 100 / 4
    /// * 3 gives 150. A level past either array's end throws.
    /// </summary>
    public int CoinPrice
    {
        get
        {
            int currLevel = _dataWand.Level + _dataWand.LevelAdditional;

            float cost = ManagerGame.Instance.GameStats.arrayCharCostsMultiplier[currLevel] * _dataWandStatsDefault.costGold;
            cost /= 4;
            cost *= ManagerGame.Instance.GameStats.arrayCharUpgradeCostsMultiplier[currLevel];

            return (int)cost;
        }
    }
    /// <summary>
    /// Same formula on costCrystals, but rounded up, so 3.75 becomes 4 where the coin price would
    /// become 3.
    /// </summary>
    public int CrystalPrice
    {
        get
        {
            int currLevel = _dataWand.Level + _dataWand.LevelAdditional;

            float cost = ManagerGame.Instance.GameStats.arrayCharCostsMultiplier[currLevel] * _dataWandStatsDefault.costCrystals;
            cost /= 4;
            cost *= ManagerGame.Instance.GameStats.arrayCharUpgradeCostsMultiplier[currLevel];

            return (int)Math.Ceiling(cost);
        }
    }
}
