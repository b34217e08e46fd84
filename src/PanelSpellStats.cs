/*
 * Shows one spell's damage bar, a five-step text label chosen by its mana cost type, and an
 * upgrade button, and runs the paid upgrade. SetData must run first: it stores the spell and
 * builds two stat sets from the same base stats, one scaled for the spell's own level and one for
 * that level plus its additional levels, then refreshes the view. Prices and button state are
 * recomputed from those fields on each read. UpdateData redraws the bar from both sets, so the gap
 * between them shows what the additional levels add.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelSpellStats : MonoBehaviour
{
    public PanelProgresBar Panel_ProgresBar_Damage;

    public ButtonUpgrade Panel_LevelUp;

    public Text Text_ShieldValue;

    [SerializeField]
    private DataSpell _dataSpell;

    [SerializeField]
    private DataSpellLiveStats _dataSpellStatsDefault;

    [SerializeField]
    private DataSpellLiveStats _dataSpellStatsWithExtra;

    public System.Action CallBack_Upgrade;

    public void SetData(DataSpell dataSpell)
    {
        _dataSpell = dataSpell;

        DataSpellBaseStats spellBaseStats = ManagerGame.Instance.GetSpellStats(_dataSpell.StatsType);

        string[] shieldTypes = { "Very Low", "Low", "Medium", "High", "Very High" };
        // manaCostType indexes the five labels directly, so it must be 0 to 4.
        Text_ShieldValue.text = shieldTypes[spellBaseStats.manaCostType];

        _dataSpellStatsDefault = DataSpellLiveStats.Create(spellBaseStats);
        int levelWithoutExtra = _dataSpell.Level;
        float damageMuliplierWithoutExtra = ManagerGame.Instance.CharMult(levelWithoutExtra);
        _dataSpellStatsDefault.MultiplyPower(damageMuliplierWithoutExtra);

        _dataSpellStatsWithExtra = DataSpellLiveStats.Create(spellBaseStats);
        // With Level 3 and LevelAdditional 2 this set is scaled by CharMult(5), while the default
        // set uses CharMult(3).
        int levelWithExtra = _dataSpell.Level + _dataSpell.LevelAdditional;
        float damageMuliplierWithExtra = ManagerGame.Instance.CharMult(levelWithExtra);
        _dataSpellStatsWithExtra.MultiplyPower(damageMuliplierWithExtra);
        
        UpdateData();
    }

    void Upgrade()
    {
        ManagerSounds.PlayEffect("fx_success2");

        // The spell is upgraded before its level is read again, so the rescale below and the
        // prices in UpdateData use the new level.
        _dataSpell.Upgrade();

        // Only the extra set is scaled again; MultiplyPower scales the base stats, so the new
        // level's multiplier replaces the old one.
        int levelWithExtra = _dataSpell.Level + _dataSpell.LevelAdditional;
        float damageMuliplierWithExtra = ManagerGame.Instance.CharMult(levelWithExtra);
        _dataSpellStatsWithExtra.MultiplyPower(damageMuliplierWithExtra);

        UpdateData();
        Panel_LevelUp.AnimateLevelUp();

        // Raised last, after the panel already shows the new values and the level-up animation has
        // started.
        if (CallBack_Upgrade != null)
            CallBack_Upgrade();
    }

    public void Trigger_ButtonClick_TryBuy()
    {
        if (_dataSpell == null)
            return;

        // StatsBuyWith equal to 1 selects coins and any other value selects crystals. Only SUCCESS
        // deducts and upgrades; a state other than SUCCESS or NO_MONEY does nothing.
        if (ManagerGame.StatsBuyWith == 1)
        {
            BuyState state = ManagerGame.Instance.TryToBuyByCoins(CoinPrice);

            if (state == BuyState.SUCCESS)
                {
                    // The price is read again here for the deduction; it still matches the checked
                    // amount because Upgrade, which changes the level, runs afterwards.
                    ManagerGame.Instance.Player.SubCoins(CoinPrice);
                    Upgrade();
                }
            else if (state == BuyState.NO_MONEY)
                Shop.OnProductPurchaseNotEnoughCoins();
        }
        else
        {
            BuyState state = ManagerGame.Instance.TryToBuyByCrystals(CrystalPrice);

            if (state == BuyState.SUCCESS)
            {
                ManagerGame.Instance.Player.SubCrystals(CrystalPrice);
                Upgrade();
            }
            else if (state == BuyState.NO_MONEY)
                Shop.OnProductPurchaseNotEnoughCrystals();
        }
    }

    public void ShowUpgradeButton()
    {
        // Animates to the current ButtonState; HideUpgradeButton passes the same -1 that
        // ButtonState returns when no upgrade is offered.
        Panel_LevelUp.AnimateState(ButtonState);
    }

    public void HideUpgradeButton()
    {
        Panel_LevelUp.AnimateState(-1);
    }

    public void UpdateData()
    {
        Panel_LevelUp.SetState(ButtonState);
        Panel_LevelUp.SetPriceWithType(CoinPrice, CrystalPrice, ManagerGame.StatsBuyWith);

        // Each bar value is the mean of min and max damage times 7.5, measured against
        // GameStats.MaxSpellDamage; the first excludes the additional levels and the second
        // includes them.
        float averageDamageWithoutExtra = (_dataSpellStatsDefault.damageMin + _dataSpellStatsDefault.damageMax) / 2;
        float averageDamageWithExtra = (_dataSpellStatsWithExtra.damageMin + _dataSpellStatsWithExtra.damageMax) / 2;

        Panel_ProgresBar_Damage.SetProgress(averageDamageWithoutExtra * 7.5f, averageDamageWithExtra * 7.5f, ManagerGame.Instance.GameStats.MaxSpellDamage);
    }

    public int ButtonState
    {
        get
        {
            // The target is own level plus additional levels plus one. Returns -1 when
            // _arrayLevels has fewer entries than that or the spell isn't Opened, 0 when the
            // player's level plus one is below the target, else 1. Example: Level 3 and
            // LevelAdditional 1 give target 5; player level 3 gives 4 < 5, so 0, and player level
            // 4 gives 1.
            int target = _dataSpell.Level + _dataSpell.LevelAdditional + 1;

            if (ManagerGame.Instance._arrayLevels.Count < target)
                return -1;

            if (_dataSpell.ProductState == ProductStates.Opened)
            {
                if (ManagerGame.Instance.Player.Level + 1 < target)
                    return 0;
                else
                    return 1;
            }

            return -1;
        }
    }

    public int CoinPrice
    {
        get
        {
            int level = _dataSpell.Level + _dataSpell.LevelAdditional;
            // Both arrays are indexed by the summed level, so they need at least level + 1
            // entries. Example: a multiplier of 2 and costGold 100 give 200, then 50 after
            // dividing by 4, then 75 with an upgrade multiplier of 1.5.
            float price = ManagerGame.Instance.GameStats.arrayCharCostsMultiplier[level] * _dataSpellStatsDefault.costGold;
            price /= 4;
            price *= ManagerGame.Instance.GameStats.arrayCharUpgradeCostsMultiplier[level];
            return (int)price;
        }
    }

    public int CrystalPrice
    {
        get
        {
            int level = _dataSpell.Level + _dataSpell.LevelAdditional;
            float price = ManagerGame.Instance.GameStats.arrayCharCostsMultiplier[level] * _dataSpellStatsDefault.costCrystals;
            price /= 4;
            price *= ManagerGame.Instance.GameStats.arrayCharUpgradeCostsMultiplier[level];
            // Crystals round up while coins truncate: a computed 2.25 costs 3 crystals but 2
            // coins.
            return (int)Math.Ceiling(price);
        }
    }
}
