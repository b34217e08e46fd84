/*
 * Runs the shop screen. It fills in the remove-ads pack's gem, coin and price labels, starts
 * real-money purchases through ManagerPurchase, and exchanges crystals for coins inside the game.
 * A real-money buy opens the status panel in its Processing state right away. The result comes
 * later through the purchase callbacks, which this panel hooks in OnEnable and unhooks in
 * OnDisable, so only an enabled shop reacts to them. A coin purchase finishes at once: the
 * BuyState returned by ManagerGame decides whether balances change and which sound plays.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PanelShop : SceneBase
{
    /// <summary>
    /// Labels for the remove-ads pack, filled in once by Start from that product's price data.
    /// </summary>
    public Text Text_Crystals;
    public Text Text_Coins;
    public Text Text_Price;

    private void Start()
    {
        // Start runs once in the object's lifetime, so these labels are not refreshed on later
        // enables. Entries 1 and 2 of ArrayDataPrice are shown as the gem and coin amounts, and
        // entry 0 is not read here.
        DataInAppAction dataOfProductPackRemoveAds = ManagerGame.Instance.GetDataInAppAction(InAppProduct.PACK_REMOVEADS);
        Text_Crystals.text = dataOfProductPackRemoveAds.ArrayDataPrice[1].value + " GEMS";
        Text_Coins.text = dataOfProductPackRemoveAds.ArrayDataPrice[2].value + " COINS";
        Text_Price.text = dataOfProductPackRemoveAds.LocalizedPrice;
    }

    private void OnEnable()
    {
        // Each handler added here is removed in OnDisable. Keeping the two lists matched stops
        // handlers piling up over repeated enables and keeps a disabled shop from reacting to
        // purchases.
        ManagerPurchase.Instance.CallBack_OnInitialized                 += CallBack_OnInitialized;
        ManagerPurchase.Instance.CallBack_OnInitializeFailed            += CallBack_OnInitializeFailed;
        ManagerPurchase.Instance.CallBack_ProductPurchased              += CallBack_ProductPurchased;
        ManagerPurchase.Instance.CallBack_OnPurchaseFailed              += CallBack_OnPurchaseFailed;
        ManagerPurchase.Instance.CallBack_Restored                      += CallBack_Restored;
    }

    private void OnDisable()
    {  
        ManagerPurchase.Instance.CallBack_OnInitialized                 -= CallBack_OnInitialized;
        ManagerPurchase.Instance.CallBack_OnInitializeFailed            -= CallBack_OnInitializeFailed;
        ManagerPurchase.Instance.CallBack_ProductPurchased              -= CallBack_ProductPurchased;
        ManagerPurchase.Instance.CallBack_OnPurchaseFailed              -= CallBack_OnPurchaseFailed;
        ManagerPurchase.Instance.CallBack_Restored                      -= CallBack_Restored;
    }

    private void OnDestroy()
    {
        
    }


    //+#############################################################################################
    //|
    //|  IN APP PURCHASE
    //|
    //+#############################################################################################
    void CallBack_OnInitialized()
    {
       
    }

    void CallBack_OnInitializeFailed(string error)
    {
        
    }

    void CallBack_ProductPurchased(InAppProduct inAppProduct)
    {
        // Any purchased product, not only one bought from this panel, opens the Successful status
        // while the shop is enabled.
        CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open(PanelInAppPurchaseStatus.EState.Successful);
    }

    void CallBack_OnPurchaseFailed(InAppProduct inAppProduct, string reason)
    {
        // If there is no network when the failure arrives, NoConnection is shown. Any other
        // failure shows Failed, whatever the reason string says.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open(PanelInAppPurchaseStatus.EState.NoConnection);
        }
        else
        {
            CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open(PanelInAppPurchaseStatus.EState.Failed);
        }
    }
    
    //+#############################################################################################
    //|
    //|  BUTTON CLICK
    //|
    //+#############################################################################################
    public void Trigger_ButtonClick_BuyProduct(ShopItemInAppProduct product)
    {
        // The Processing status opens before the purchase starts, so it is up while the store
        // works, and a callback later opens the outcome.
        CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open(PanelInAppPurchaseStatus.EState.Processing);
        ManagerPurchase.BuyProduct(product.InApp.product);
        ManagerSounds.PlayEffect("fx_crystal1");
    }

    public void Trigger_ButtonClick_BuyCoins(ShopItemCoins product)
    {
        // Coins are credited and crystals debited here, and only after the check returns OK. For
        // example, an item priced at 10 crystals for 500 coins adds 500 coins, subtracts 10
        // crystals, then logs the crystal removal and the coin addition under the item's coinsID.
        // A BuyState other than OK or NO_MONEY does nothing.
        var buyState = ManagerGame.Instance.TryToBuyByCrystals(product.ShopCoins.crystals);
        if (buyState == BuyState.OK)
        {
            ManagerGame.Instance.Player.AddCoins(product.ShopCoins.coins);
            ManagerGame.Instance.Player.SubCrystals(product.ShopCoins.crystals);
            CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open(PanelInAppPurchaseStatus.EState.Successful);
            ManagerSounds.PlayEffect("fx_addcoins");
            ManagerAnalytics.Analytics_ResourceRemove("Crystals", product.ShopCoins.crystals, "CoinShop", product.coinsID.ToString());
            ManagerAnalytics.Analytics_ResourceAdd("Coins", product.ShopCoins.coins, "CoinShop", product.coinsID.ToString());
        }
        else if (buyState == BuyState.NO_MONEY)
        {
            // The event is raised only when something has subscribed, since invoking a null
            // delegate would throw.
            if (Shop.OnProductPurchaseNotEnoughCrystals != null)
            {
                Shop.OnProductPurchaseNotEnoughCrystals();
            }
            ManagerSounds.PlayEffect("fx_coins1");
        }
    }

    void CallBack_Restored(bool restored)
    {

    }

    public void Trigger_ButtonClick_BuyRemoveAds()
    {
        CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open(PanelInAppPurchaseStatus.EState.Processing);
        // Same Processing-then-callback flow as the other real-money buys, for the fixed
        // remove-ads product.
        ManagerPurchase.BuyProduct(InAppProduct.PACK_REMOVEADS);
        ManagerSounds.PlayEffect("fx_crystal1");
    }

    public void Trigger_ButtonClick_EarnFreeCoins()
    {
        // Only plays the click sound; this method grants no reward and makes no request.
        ManagerSounds.PlayEffect("fx_buttonclick");
    }

    public void Trigger_ButtonClick_RestorePurchases()
    {
        // Only plays the click sound; no restore request is made from here.
        ManagerSounds.PlayEffect("fx_buttonclick");
    }


}
