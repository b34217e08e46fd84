// The BOOSTS screen of the menu, the boost pop-ups and the in-game boost panels, as Unity would load them.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static SceneBase BoostsScreen(GameObject canvas)
    {
        PanelBoostsMenu screen = Child<PanelBoostsMenu>(canvas, "panelBoosts", false);
        screen.sceneID = AppScene.BOOSTS;
        BoostTiles(screen.gameObject, false);
        return screen;
    }

    /// <summary>The permanent-boost offer (name and store price filled by the panel, buy, close) and the in-game not-enough-coins message.</summary>
    static void BoostPopups(CanvasPanels popups)
    {
        PanelPermanentBoost offer = popups.Panel_PermanentBoost;
        ButtonTo(offer.gameObject, "Button_Buy", offer.Trigger_ButtonClick_Buy, "BUY FOREVER");
        ButtonTo(offer.gameObject, "Button_Close", offer.Hide, "CLOSE");
        GameObject alert = popups.Panel_NotEnoughCoinsForBoost.gameObject;
        Child<Text>(alert, "Text").text = "NOT ENOUGH COINS";
        ButtonTo(alert, "Button_Close", () => alert.SetActive(false), "CLOSE");
    }

    /// <summary>The in-game boost bar (its tiles under the group that blocks them, the pause button beside), the
    /// boosts panel it opens, and the shield the player shows while that boost is on.</summary>
    static void BoostsInGame(SceneGame game)
    {
        PanelBoosts bar = game.Panel_Boosts;
        bar.CG_Main = Child<CanvasGroup>(bar.gameObject, "CG_Main");
        bar.arrayBoostViews = BoostTiles(bar.CG_Main.gameObject, true);
        ButtonTo(bar.gameObject, "Button_Pause", bar.Trigger_ButtonClick_Open, "PAUSE");
        game.prefabPanelBoostsInGame = EngineHost.BuildPrefab(() =>
        {
            PanelBoostsInGame panel = Child<PanelBoostsInGame>(null, "PanelBoostsInGame");
            panel.CG_Main = panel.gameObject.AddComponent<CanvasGroup>();
            BoostTiles(panel.gameObject, true);
            ButtonTo(panel.gameObject, "Button_Continue", panel.Trigger_ButtonClick_Close, "CONTINUE");
            ButtonTo(panel.gameObject, "Button_Boost", panel.Trigger_ButtonClick_Boost, "OK");
            panel.GO_ButtonReplay = ButtonTo(panel.gameObject, "Button_Replay", panel.Trigger_ButtonClick_Replay, "REPLAY").gameObject;
            return panel.gameObject;
        });
        ItemShield shield = Child<ItemShield>(game.itemPlayer.Content.gameObject, "Item_Shield");
        shield.GO_Shield = Sprite(shield.gameObject, "GO_Shield", "shield", 0f, 1.6f);
        game.itemPlayer.Item_Shield = shield;
    }

    /// <summary>A tile a boost, tapped to buy: name, icon, glow; the consumable part (time, ten dots, FREE or
    /// the price) or the permanent mark.</summary>
    static BoostView[] BoostTiles(GameObject parent, bool inGame)
    {
        return new[] { Boosts.X2, Boosts.BIGWAND, Boosts.SHIELD, Boosts.POWERSHOT }.Select(id =>
        {
            Button button = ButtonTo(parent, "BoostView_" + id, null, null);
            BoostView view = button.gameObject.AddComponent<BoostView>();
            button.onClick.AddListener(view.Trigger_ButtonClick_BuyBoost);
            view.isInGame = inGame;
            Set(view, "boostID", id);
            Icon(view.gameObject, "Image_Icon", "boost_" + id);
            view.Image_Glow = Icon(view.gameObject, "Image_Glow", "boost_glow");
            view.Image_Glow.gameObject.AddComponent<CanvasGroup>();
            GameObject consumable = Child(view.gameObject, "GO_Consumable");
            Set(view, "GO_Consumable", consumable);
            Set(view, "Text_Time", Child<Text>(consumable, "Text_Time"));
            Set(view, "Images_Timedots", Enumerable.Range(0, 10).Select(i => Icon(consumable, "Timedot" + i, "boost_timedot")).ToArray());
            Text free = Child<Text>(consumable, "GO_Free");
            free.text = "FREE";
            Set(view, "GO_Free", free.gameObject);
            GameObject paid = Child(consumable, "GO_Paid");
            Set(view, "GO_Paid", paid);
            Set(view, "Text_Price", Child<Text>(paid, "Text_Price"));
            Text permanent = Child<Text>(view.gameObject, "GO_Permanent");
            permanent.text = "PERMANENT";
            Set(view, "GO_Permanent", permanent.gameObject);
            return view;
        }).ToArray();
    }
}
