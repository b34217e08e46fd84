// The CHESTS screen of the menu and the open-chest panel, as Unity would load them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The held chests and the chests to buy, each a card, and the buy buttons of the selected one.</summary>
    static SceneBase ChestsScreen(GameObject canvas)
    {
        PanelChests screen = Child<PanelChests>(canvas, "panelChests", false);
        screen.sceneID = AppScene.CHESTS;
        screen.prefabHeldChest = EngineHost.BuildPrefab(() => ChestCard(null, "ItemHeldChest", null).gameObject).GetComponent<Button>();
        screen.prefabChest = EngineHost.BuildPrefab(() => ChestCard(null, "ItemChest", "").gameObject).GetComponent<Button>();
        screen.GO_BuyWithCoins = ButtonTo(screen.gameObject, "GO_BuyWithCoins", screen.Trigger_ButtonClick_BuyWithCoins, "").gameObject;
        screen.GO_BuyWithCrystals = ButtonTo(screen.gameObject, "GO_BuyWithCrystals", screen.Trigger_ButtonClick_BuyWithCrystals, "").gameObject;
        return screen;
    }

    /// <summary>A card: a button showing a sprite, with its label in a child Text.</summary>
    static Button ChestCard(GameObject parent, string name, string label)
    {
        Button card = ButtonTo(parent, name, null, label);
        card.gameObject.AddComponent<Image>();
        return card;
    }

    /// <summary>The CHESTS tab's badge is the menu's held-chest count.</summary>
    static void HeldChestsBadge(ButtonTab tab)
    {
        PanelChestsButton count = tab.gameObject.AddComponent<PanelChestsButton>();
        count.GO_Count = tab.notificationItem.gameObject;
        count.Text_Count = tab.notificationItem.Text_Value = Child<Text>(count.GO_Count, "Text_Value");
    }

    /// <summary>The three prize cards (each opens itself) and the button that leaves once all are open.</summary>
    static void OpenChestPanel(PanelOpenChest panel)
    {
        panel.arrayCards = new List<Button>();
        for (int i = 0; i < 3; i++)
        {
            Button card = ChestCard(panel.gameObject, "Card_" + i, "");
            card.onClick.AddListener(() => panel.Trigger_ButtonClick_OpenCard(card));
            panel.arrayCards.Add(card);
        }
        panel.GO_Close = ButtonTo(panel.gameObject, "GO_Close", panel.Trigger_ButtonClick_Close, "CONTINUE", false).gameObject;
    }
}
