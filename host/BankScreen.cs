// The BANK screen of the menu and the special offer, as Unity would load them.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The bank: a tile for each coin pack and each gem pack of the shop, remove ads, restore and free coins.</summary>
    static SceneBase BankScreen(GameObject canvas)
    {
        // The shop screen is created inactive under the canvas, and every tile and button below
        // hangs off this panel's object.
        PanelShop shop = Child<PanelShop>(canvas, "panelShop", false);
        shop.sceneID = AppScene.BANK;
        // Each ShopCoins value gets one tile named ShopItemCoins_ plus the value, so the number of
        // coin tiles follows the enum.
        foreach (ShopCoins id in Enum.GetValues(typeof(ShopCoins)))
        {
            ShopItemCoins tile = Child<ShopItemCoins>(shop.gameObject, "ShopItemCoins_" + id);
            tile.coinsID = id;
            // The tile is declared inside the loop body, so each listener captures its own tile
            // and buys that pack, not the last one built.
            tile.gameObject.AddComponent<Button>().onClick.AddListener(() => shop.Trigger_ButtonClick_BuyCoins(tile));
        }
        foreach (InAppProduct id in Enum.GetValues(typeof(InAppProduct)))
        {
            // A product gets a tile only when its in-app data has Place equal to "Shop". Every
            // other product is skipped.
            if (InAppValue.GetInApp(id).Place != "Shop") continue;
            ShopItemInAppProduct tile = Child<ShopItemInAppProduct>(shop.gameObject, "ShopItemInAppProduct_" + id);
            tile.product = id;
            tile.gameObject.AddComponent<Button>().onClick.AddListener(() => shop.Trigger_ButtonClick_BuyProduct(tile));
        }
        Button removeAds = ButtonTo(shop.gameObject, "Button_RemoveAds", shop.Trigger_ButtonClick_BuyRemoveAds, "REMOVE ADS");
        // These three Text objects sit under the remove-ads button, but they are handed to the
        // shop panel's fields of the same names.
        foreach (string field in new[] { "Text_Crystals", "Text_Coins", "Text_Price" })
            Set(shop, field, Child<Text>(removeAds.gameObject, field));
        ButtonTo(shop.gameObject, "Button_RestorePurchases", shop.Trigger_ButtonClick_RestorePurchases, "RESTORE PURCHASES");
        ButtonTo(shop.gameObject, "Button_EarnFreeCoins", shop.Trigger_ButtonClick_EarnFreeCoins, "EARN FREE COINS");
        return shop;
    }

    /// <summary>The weekend offer's button with its badge, and its panel, which scales out on close.</summary>
    static void SpecialOffer(GameObject canvas, PanelsManager panels)
    {
        // The offer panel starts inactive. The AnimationEventHelper added next owns the
        // AnimationEvent_Deactivate method that the clip's event names.
        PanelSpecialOffer offer = Child<PanelSpecialOffer>(canvas, "panelSpecialOffer", false);
        offer.gameObject.AddComponent<AnimationEventHelper>();
        Animator animator = offer.gameObject.AddComponent<Animator>();
        // The event sits at 0.3 s, the clip's full length, so the panel switches itself off only
        // after the scale-out has played.
        animator.AddClip("ScaleOut", 0.3f, (0.3f, "AnimationEvent_Deactivate"));
        Set(offer, "animatorSpecialOffer", animator);
        offer.Button_Buy = ButtonTo(offer.gameObject, "Button_BuyOffer", offer.Trigger_ButtonClick_BuySpecialOffer, "BUY").gameObject;
        ButtonTo(offer.gameObject, "Button_CloseOffer", offer.Trigger_ButtonClick_Close, "CLOSE");
        Set(panels, "panelSpecialOffer", offer);
        // The opener lives on the canvas rather than inside the offer panel, so switching the
        // panel off does not take the opener with it. It starts inactive.
        Button button = ButtonTo(canvas, "GO_SpecialOffer", panels.Trigger_ButtonClick_OpenSpecialOfferPanel, "SPECIAL OFFER", false);
        NotificationItem badge = Child<NotificationItem>(button.gameObject, "notificationItem");
        badge.Text_Value = Child<Text>(badge.gameObject, "Text_Value");
        // The badge text is fixed at "1".
        badge.Text_Value.text = "1";
        Set(panels, "GO_SpecialOffer", button.gameObject);
    }
}
