/*
 * Exchanges crystals for the coins a purchase lacks. Each Open overload, or OpenRevive, records
 * which purchase is pending, stores the crystal cost and coin amount, shows them and activates the
 * panel. The buy handler then subtracts the crystals, adds the coins and logs both to analytics.
 * It then completes the pending purchase: a chest or product through Shop, a boost through its
 * view, or a revive through SceneGame. Finally it invokes CallBack_Bought and plays the ScaleOut
 * animation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PanelBuyMissingCoins : MonoBehaviour
{
    private enum MissingCoinsType
    {
        PRODUCT,
        BOOST,
        REVIVE
    }

    /// <summary>
    /// Picks the branch of the buy handler that completes the purchase; each open method overwrites
    /// it, so only the latest opening counts.
    /// </summary>
    private MissingCoinsType missingCoinsType;

    [SerializeField]
    private Text Text_Crystals;
    [SerializeField]
    private Text Text_Coins;

    private DataProduct _product;
    private BoostView _boostView;

    private int _crystals;
    private int _coins;

    public Action CallBack_Bought;

    public void Open(DataProduct product, int crystals, int coins)
    {
        missingCoinsType = MissingCoinsType.PRODUCT;

        _product = product;
        _crystals = crystals;
        _coins = coins;

        Text_Crystals.text = crystals.ToString();
        Text_Coins.text = coins.ToString();

        base.gameObject.SetActive(true);
    }

    public void Open(BoostView boostView, int crystals, int coins)
    {
        missingCoinsType = MissingCoinsType.BOOST;

        _boostView = boostView;
        _crystals = crystals;
        _coins = coins;

        Text_Crystals.text = crystals.ToString();
        Text_Coins.text = coins.ToString();

        base.gameObject.SetActive(true);
    }

    public void OpenRevive(int crystals, int coins)
    {
        missingCoinsType = MissingCoinsType.REVIVE;

        _crystals = crystals;
        _coins = coins;

        Text_Crystals.text = crystals.ToString();
        Text_Coins.text = coins.ToString();

        base.gameObject.SetActive(true);
    }

    //------------------------------------------------- user interaction logic -

    public void Trigger_ButtonClick_BuyMissingCoins()
    {
        // The currency exchange is done before the purchase branch below, so that branch runs
        // against the updated balance.
        ManagerGame.Instance.Player.SubCrystals(_crystals);
        ManagerGame.Instance.Player.AddCoins(_coins);

        ManagerAnalytics.Analytics_ResourceRemove("Crystals", _crystals, "exchange", "crystals");
        ManagerAnalytics.Analytics_ResourceAdd("Coins", _coins, "exchange", "coins");

        if (missingCoinsType == MissingCoinsType.PRODUCT)
        {
            if (_product != null)
            {
                // Chests use a Shop call that takes no product; every other product passes the
                // stored reference and also plays an unlock sound.
                if (_product is DataChest)
                {
                    Shop.BuyChestWithCoins();
                }
                else
                {
                    Shop.BuyProductWithCoins(_product);

                    ManagerSounds.PlayEffect("fx_unlock1", 0f, 0f, false);
                }

                // Cleared after use so no stale product is kept for a later opening.
                _product = null;
            }
        }
        else if (missingCoinsType == MissingCoinsType.BOOST)
        {
            if (_boostView != null)
            {
                _boostView.BuyFromExchange();
                _boostView = null;
            }
        }
        else if (missingCoinsType == MissingCoinsType.REVIVE)
        {
            SceneGame.Instance.Revive();
        }

        if (CallBack_Bought != null)
        {
            CallBack_Bought();
        }

        // Needs an Animator on this GameObject with a ScaleOut trigger; this method itself does
        // not deactivate the panel.
        GetComponent<Animator>().SetTrigger("ScaleOut");

        ManagerSounds.PlayEffect("fx_addcoins", 0f, 0f, false);
    }
}
