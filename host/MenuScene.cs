// The menu scene "MainMenu": its screens, tab bar, bars and pop-ups, as Unity would load them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    static void BuildMainMenu()
    {
        // The preview prefabs are registered before any screen is built.
        RegisterMenuPrefabs();
        MainCamera();
        GameObject canvas = Child(null, "Canvas");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<CanvasLayer>();
        PanelsManager panels = canvas.AddComponent<PanelsManager>();
        GameObject splash = Child(canvas, "panelSplash", false);
        splash.AddComponent<AnimationEventHelper>();
        // The splash clip lasts 3 s. It plays its sound at 0.1 s and reports its end at 3 s.
        splash.AddComponent<Animator>().AddClip("", 3f, (0.1f, "AnimationEvent_PlaySplashSound"), (3f, "AnimationEvent_OnSplashEnded"));
        Set(panels, "panelSplash", splash);
        // The scene list keeps this order. FindAll keeps only the non-null screens.
        panels.arrayScenes = new List<SceneBase> { QuizScreen(canvas), LocationsScreen(canvas), HeroesScreen(canvas), WandsScreen(canvas), SpellsScreen(canvas), ChestsScreen(canvas), BoostsScreen(canvas), BankScreen(canvas) }.FindAll(s => s != null);
        PanelUpper upper = Child<PanelUpper>(canvas, "panelUpper", false);
        foreach (string field in new[] { "Text_PlayerLevel", "Text_CoinsValue", "Text_CrystalsValue" })
        {
            // Each top-bar text gets an Animator and is assigned to the upper panel's field of the
            // same name.
            Text text = Child<Text>(upper.gameObject, field);
            text.gameObject.AddComponent<Animator>();
            Set(upper, field, text);
        }
        // The manager is given the upper panel's GameObject, not its component.
        Set(panels, "panelUpper", upper.gameObject);
        GameObject tabs = Child(canvas, "panelTabs", false);
        TabBar(tabs.AddComponent<PanelTab>());
        Set(panels, "panelTabs", tabs);
        LocationHint(Child<LocationNotification>(canvas, "LocationNotification"));
        Set(panels, "panelPermanentBoost", Child<PanelPermanentBoost>(canvas, "panelPermanentBoost", false));
        // SpecialOffer and the suggest-idea button below both use panels and the upper bar, so
        // they come after both exist.
        SpecialOffer(canvas, panels);
        Set(panels, "panelSuggestIdea", SuggestIdeaPanel(Child<PanelSuggestIdea>(canvas, "panelSuggestIdea", false)));
        // The suggest-idea button sits on the upper bar, but it is the manager that holds it.
        Set(panels, "GO_SuggestIdea", ButtonTo(upper.gameObject, "GO_SuggestIdea", panels.Trigger_ButtonClick_SuggestIdea, "SUGGEST AN IDEA").gameObject);
        ExchangePanel(Popups(canvas).Panel_BuyMissingCoins);
    }

    /// <summary>The coin exchange pop-up (menu and game): buy, and close, which scales it out.</summary>
    static void ExchangePanel(PanelBuyMissingCoins exchange)
    {
        AnimationEventHelper helper = exchange.gameObject.AddComponent<AnimationEventHelper>();
        // The ScaleOut clip's event at 0.3 s, its full length, calls AnimationEvent_Deactivate on
        // the helper added just above.
        exchange.gameObject.AddComponent<Animator>().AddClip("ScaleOut", 0.3f, (0.3f, "AnimationEvent_Deactivate"));
        ButtonTo(exchange.gameObject, "Button_BuyMissingCoins", exchange.Trigger_ButtonClick_BuyMissingCoins, "BUY");
        // Close does not switch the panel off directly. It goes through the helper's scale-out
        // trigger, so the panel shrinks first.
        ButtonTo(exchange.gameObject, "Button_Close", helper.Trigger_ButtonClick_ScaleOut, "CLOSE");
    }

    /// <summary>The shop previews the menu screens load: a sprite with the point a screen places them by.</summary>
    static void RegisterMenuPrefabs()
    {
        // Every value of each enum gets a preview. Hero previews carry Point_Bottom, wand previews
        // Point_Target, and spell previews no point.
        foreach (Chars id in Enum.GetValues(typeof(Chars))) Preview("Chars/Game/Prefabs_Shop/ItemChar_" + id, "Point_Bottom");
        foreach (Wands id in Enum.GetValues(typeof(Wands))) Preview("Wands/Shop/Prefabs/Wand_" + id, "Point_Target");
        foreach (Spells id in Enum.GetValues(typeof(Spells))) Preview("Spells/Shop/Prefabs/spell_core_" + id, null);
    }

    static void Preview(string path, string point)
    {
        EngineHost.RegisterPrefab(path, () =>
        {
            // The object is named after the text following the last '/'. For
            // Wands/Shop/Prefabs/Wand_X that is Wand_X. With no '/', LastIndexOf gives -1 and the
            // whole path is used.
            GameObject go = Child(null, path.Substring(path.LastIndexOf('/') + 1));
            // The sprite is loaded from the same path the prefab is registered under.
            go.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(path);
            if (point != null) Child(go, point);
            return go;
        });
    }

    static void TabBar(PanelTab bar)
    {
        List<ButtonTab> tabs = new List<ButtonTab>();
        // The tab order is fixed, and the indexes used below depend on it: tabs[0] is LOCATIONS
        // and tabs[1] is HEROES.
        foreach (AppScene id in new[] { AppScene.LOCATIONS, AppScene.HEROES, AppScene.CHESTS, AppScene.BOOSTS, AppScene.BANK })
        {
            ButtonTab tab = Child<ButtonTab>(bar.gameObject, "Tab_" + id);
            tab.sceneID = id;
            // The tab is declared inside the loop, so each listener selects its own tab.
            tab.gameObject.AddComponent<Button>().onClick.AddListener(() => bar.Trigger_ButtonClick_SelectTab(tab));
            tab.Image_Icon = Child<Image>(tab.gameObject, "Image_Icon");
            tab.Image_SelectedBackground = Icon(tab.gameObject, "Image_SelectedBackground", "tab_selected");
            // The selected background, the selected name and the badge all start hidden.
            tab.Image_SelectedBackground.enabled = false;
            tab.Text_NameSelected = Child<Text>(tab.gameObject, "Text_NameSelected", false);
            tab.notificationItem = Child<NotificationItem>(tab.gameObject, "notificationItem", false);
            // Only the CHESTS tab's badge gets the held-chest counter.
            if (id == AppScene.CHESTS) HeldChestsBadge(tab);
            tabs.Add(tab);
        }
        Set(bar, "_arrayButtonTabs", tabs.ToArray());
        Set(bar, "Image_LocationIcon", tabs[0].Image_Icon);
        Set(bar, "Image_CharIcon", tabs[1].Image_Icon);
        Set(bar, "_charsWandsSpellsNotification", tabs[1].notificationItem);
        // The not-enough-currency alert starts inactive with an empty label. Its FadeIn and
        // FadeOut clips each last 0.2 s.
        Button alert = ButtonTo(bar.gameObject, "GO_NotEnoughCurrency", bar.Trigger_ButtonClick_NotEnoughCurrency, "", false);
        Animator animator = alert.gameObject.AddComponent<Animator>();
        animator.AddClip("FadeIn", 0.2f);
        animator.AddClip("FadeOut", 0.2f);
        Set(bar, "GO_NotEnoughCurrency", alert.gameObject);
        Set(bar, "_animatorNotEnoughCurrency", animator);
    }

    static PanelQuiz QuizScreen(GameObject canvas)
    {
        PanelQuiz quiz = Child<PanelQuiz>(canvas, "panelQuiz", false);
        quiz.sceneID = AppScene.QUIZ;
        // The school prefab is an unlabelled button with an empty Text.
        quiz.prefabSchool = EngineHost.BuildPrefab(() => ButtonTo(null, "School", null, "").gameObject).GetComponent<Button>();
        quiz.GO_Char = Child(quiz.gameObject, "GO_Char", false);
        quiz.GO_Char.AddComponent<AnimationEventHelper>();
        // The character object starts inactive. Its 1.5 s clip reports the character appeared at 1
        // s.
        quiz.GO_Char.AddComponent<Animator>().AddClip("", 1.5f, (1f, "AnimationEvent_OnQuizCharAppeared"));
        quiz.Image_Char = Child<Image>(quiz.GO_Char, "Image_Char");
        quiz.Text_CharName = Child<Text>(quiz.GO_Char, "Text_CharName");
        return quiz;
    }

    static PanelLocations LocationsScreen(GameObject canvas)
    {
        // Locations is not a shop screen, so it has no Play, crystals-only or lock, and its buy
        // buttons sit directly on the screen.
        return Screen<PanelLocations>(canvas, "panelLocations", AppScene.LOCATIONS, Card<ScrollItemBase>("ItemLocation", "shop_itemchar_backopened"), false);
    }

    static PanelChars1 HeroesScreen(GameObject canvas)
    {
        PanelChars1 screen = Screen<PanelChars1>(canvas, "panelChars", AppScene.HEROES, Card<ScrollItemCharNew>("ItemChar", "shop_itemchar_backopened"), true);
        // The hero stats panel gets two bars, health and mana.
        Stats<PanelCharStats>(screen, "Panel_CharStats", "Panel_ProgresBar_Health", "Panel_ProgresBar_Mana");
        screen.SC_ForceToUpgrade = Hint(screen.gameObject, "SC_ForceToUpgrade");
        screen.SC_ForceToUpgradeOthers = Hint(screen.gameObject, "SC_ForceToUpgradeOthers");
        // The Wands and Spells buttons each get a CanvasGroup, and the screen keeps those groups
        // rather than the buttons.
        Set(screen, "CanvasGroup_Button_Wands", ButtonTo(screen.gameObject, "Button_Wands", screen.Trigger_ButtonClick_OpenPanelWands, "WANDS").gameObject.AddComponent<CanvasGroup>());
        Set(screen, "CanvasGroup_Button_Spells", ButtonTo(screen.gameObject, "Button_Spells", screen.Trigger_ButtonClick_OpenPanelSpells, "SPELLS").gameObject.AddComponent<CanvasGroup>());
        Set(screen, "Button_RateGame", ButtonTo(screen.gameObject, "Button_RateGame", screen.Trigger_ButtonClick_RateGame, "RATE").gameObject);
        screen.PopUp_Rate = Child<PopUpRate>(screen.gameObject, "PopUp_Rate", false);
        ButtonTo(screen.PopUp_Rate.gameObject, "Button_Rate", screen.PopUp_Rate.Trigger_ButtonClick_Rate, "RATE THE GAME");
        ButtonTo(screen.PopUp_Rate.gameObject, "Button_Close", screen.PopUp_Rate.Trigger_ButtonClick_Close, "CLOSE");
        screen.prefabGift = EngineHost.BuildPrefab(() => Icon(null, "Gift", "shop_icon_gift").gameObject);
        // transform.Find looks up the buttons by the names given above, so these lines must stay
        // after the two ButtonTo calls that create them.
        Set(screen, "_wandsNotification", Child<NotificationItem>(screen.transform.Find("Button_Wands").gameObject, "notificationItem", false));
        Set(screen, "_spellsNotification", Child<NotificationItem>(screen.transform.Find("Button_Spells").gameObject, "notificationItem", false));
        return screen;
    }

    /// <summary>The hint to try the LOCATIONS tab: its text fades in with the group on it.</summary>
    static void LocationHint(LocationNotification hint)
    {
        hint.canvasGroup = hint.gameObject.AddComponent<CanvasGroup>();
        Child<Text>(hint.gameObject, "Text").text = "TRY NEW LOCATIONS!";
    }

    /// <summary>The suggest-an-idea panel: the form (message and Send) and its three status texts.</summary>
    static PanelSuggestIdea SuggestIdeaPanel(PanelSuggestIdea panel)
    {
        panel.Content = Child(panel.gameObject, "Content");
        panel.Text_Message = Child<Text>(panel.Content, "Text_Message");
        ButtonTo(panel.Content, "Button_Send", panel.Trigger_ButtonClick_Send, "SEND");
        // Close just deactivates the panel, with no animation.
        ButtonTo(panel.gameObject, "Button_Close", () => panel.gameObject.SetActive(false), "CLOSE");
        // The three status texts start inactive, and each text's GameObject goes to the panel
        // field of the same name.
        foreach ((string field, string text) in new[] { ("Text_Thanks", "THANK YOU!"), ("Text_Sending", "SENDING..."), ("Text_Error", "COULD NOT SEND. TRY AGAIN LATER") })
        {
            Text label = Child<Text>(panel.gameObject, field, false);
            label.text = text;
            Set(panel, field, label.gameObject);
        }
        return panel;
    }

    static PanelWands WandsScreen(GameObject canvas)
    {
        PanelWands screen = Screen<PanelWands>(canvas, "panelWands", AppScene.WANDS, Card<ScrollItemWandNew>("ItemWand", "shop_itemwand_backopened"), true);
        Stats<PanelWandStats>(screen, "Panel_WandStats", "Panel_ProgresBar_ManaRegen");
        ButtonTo(screen.gameObject, "Button_Back", screen.Trigger_ButtonClick_GoBack, "BACK");
        return screen;
    }

    static PanelSpells SpellsScreen(GameObject canvas)
    {
        PanelSpells screen = Screen<PanelSpells>(canvas, "panelSpells", AppScene.SPELLS, Card<ScrollItemSpellNew>("ItemSpell", "shop_itemwand_backopened"), true);
        Stats<PanelSpellStats>(screen, "Panel_SpellStats", "Panel_ProgresBar_Damage");
        ButtonTo(screen.gameObject, "Button_Back", screen.Trigger_ButtonClick_GoBack, "BACK");
        return screen;
    }

    /// <summary>A screen with its card scroller and buy buttons; a shop screen also has Play, the crystals-only unlock and the lock.</summary>
    static T Screen<T>(GameObject canvas, string name, AppScene id, ScrollItemBase card, bool shop) where T : SceneBase
    {
        // Every screen starts inactive and is tagged with its scene id.
        T screen = Child<T>(canvas, name, false);
        screen.sceneID = id;
        Set(screen, "Scroll_Items", Scroller(screen.gameObject, card));
        GameObject buttons = screen.gameObject;
        // On a shop screen, every buy button is placed under the GO_BuyButtons CanvasGroup, so one
        // group's alpha and interactivity cover them all.
        if (shop)
        {
            CanvasGroup group = Child<CanvasGroup>(buttons, "GO_BuyButtons");
            Set(screen, "GO_BuyButtons", group);
            buttons = group.gameObject;
            // DoorsGlobal.Instance is read only when Play is clicked, not while the scene is
            // built.
            Set(screen, "GO_Play", ButtonTo(buttons, "GO_Play", () => DoorsGlobal.Instance.CloseDoorsLoadGame(), "PLAY").gameObject);
            // Crystals-only calls the same Trigger_ButtonClick_BuyWithCrystals method as the
            // regular crystals button.
            Set(screen, "GO_BuyWithCrystalsOnly", ButtonTo(buttons, "GO_BuyWithCrystalsOnly", Call(screen, "Trigger_ButtonClick_BuyWithCrystals"), "").gameObject);
            GameObject locked = Icon(screen.gameObject, "GO_Lock", "shop_icon_lock").gameObject;
            locked.AddComponent<Animator>().AddClip("FadeOut", 0.3f);
            Set(screen, "GO_Lock", locked);
        }
        // These buttons go under the group on shop screens and directly under the screen
        // otherwise.
        Set(screen, "GO_BuyWithCoins", ButtonTo(buttons, "GO_BuyWithCoins", Call(screen, "Trigger_ButtonClick_BuyWithCoins"), "").gameObject);
        Set(screen, "GO_BuyWithCrystals", ButtonTo(buttons, "GO_BuyWithCrystals", Call(screen, "Trigger_ButtonClick_BuyWithCrystals"), "").gameObject);
        return screen;
    }

    static ScrollItemsNew Scroller(GameObject screen, ScrollItemBase card)
    {
        ScrollItemsNew scroller = Child<ScrollItemsNew>(screen, "Scroll_Items");
        ScrollRect view = Child<ScrollRect>(scroller.gameObject, "UI_ScrollItems");
        ((RectTransform)view.transform).sizeDelta = new Vector2(900, 300);
        RectTransform content = (RectTransform)Child(view.gameObject, "TR_Content").transform;
        // Content is anchored and pivoted at the left middle, matching the cards' anchors, so
        // items lay out from the left edge.
        content.anchorMin = content.anchorMax = content.pivot = new Vector2(0, 0.5f);
        view.content = content;
        ScrollPager pager = Child<ScrollPager>(scroller.gameObject, "SC_ScrollPager");
        // The pager uses its own transform as the dot container. The Dot image is an inactive
        // template.
        pager.TR_Container = pager.transform;
        pager.prefabDot = Child<Image>(pager.gameObject, "Dot", false);
        pager.spriteNormal = Resources.Load<Sprite>("Sprites/Other/pager_dot");
        pager.spriteSelected = Resources.Load<Sprite>("Sprites/Other/pager_dot_selected");
        Set(scroller, "UI_ScrollItems", view);
        Set(scroller, "TR_Content", content);
        Set(scroller, "SC_ScrollPager", pager);
        scroller.prefabItem = card;
        return scroller;
    }

    /// <summary>The card prefab of a scroller: its selection tag and lock icon sit inside the objects that show them.</summary>
    static T Card<T>(string name, string backOpened) where T : ScrollItemBase
    {
        // BuildPrefab runs the builder once per call, and the card component of the result is what
        // the scroller keeps.
        return EngineHost.BuildPrefab(() =>
        {
            T card = Child<T>(null, name);
            card.RT = (RectTransform)card.transform;
            card.RT.anchorMin = card.RT.anchorMax = new Vector2(0, 0.5f);
            card.RT.sizeDelta = new Vector2(250, 300);
            card.backOpened = backOpened;
            // Every card type shares the same locked back, and only the opened back differs by
            // caller.
            card.backLocked = "shop_itemchar_backlocked";
            card.GO_Selected = Child(card.gameObject, "GO_Selected", false);
            card.IMG_Selected = Child<Image>(card.GO_Selected, "IMG_Selected");
            card.TX_Selected = Child<Text>(card.GO_Selected, "TX_Selected");
            card.GO_Lock = Icon(card.gameObject, "GO_Lock", "shop_icon_lock").gameObject;
            return card.gameObject;
        }).GetComponent<T>();
    }

    /// <summary>A stats panel: its bars, each with a divider template, and its upgrade button wired to TryBuy.</summary>
    static void Stats<T>(SceneBase screen, string field, params string[] bars) where T : MonoBehaviour
    {
        T stats = Child<T>(screen.gameObject, field);
        Set(screen, field, stats);
        foreach (string name in bars)
        {
            PanelProgresBar bar = Child<PanelProgresBar>(stats.gameObject, name);
            // Each bar is 300 wide, and its single Line starts inactive as the divider template.
            bar.totalWidth = 300f;
            bar.Container_Lines = (RectTransform)Child(bar.gameObject, "Container_Lines").transform;
            bar.arrayLines = new List<RectTransform> { (RectTransform)Child(bar.Container_Lines.gameObject, "Line", false).transform };
            Set(stats, name, bar);
        }
        ButtonUpgrade upgrade = Child<ButtonUpgrade>(stats.gameObject, "Panel_LevelUp");
        // A null label means the upgrade button gets no Text child. TryBuy is looked up by name on
        // the stats component.
        Button button = ButtonTo(upgrade.gameObject, "Button_Upgrade", Call(stats, "Trigger_ButtonClick_TryBuy"), null);
        upgrade.CG_Content = button.gameObject.AddComponent<CanvasGroup>();
        upgrade.TX_Price = Child<Text>(button.gameObject, "TX_Price");
        Set(stats, "Panel_LevelUp", upgrade);
    }

    static ForceToUpgrade Hint(GameObject parent, string name)
    {
        // The hint starts inactive, with a pointer icon as its moving part.
        ForceToUpgrade hint = Child<ForceToUpgrade>(parent, name, false);
        hint.TR_Pointer = Icon(hint.gameObject, "TR_Pointer", "tutorial_pointer").transform;
        return hint;
    }

    static Image Icon(GameObject parent, string name, string sprite)
    {
        Image image = Child<Image>(parent, name);
        // Icons load their sprite from Sprites/Other/ plus the given name.
        image.sprite = Resources.Load<Sprite>("Sprites/Other/" + sprite);
        return image;
    }

    /// <summary>A button wired as the scene file would, with its label in a child Text.</summary>
    static Button ButtonTo(GameObject parent, string name, UnityAction onClick, string label, bool active = true)
    {
        Button button = Child<Button>(parent, name, active);
        // A null handler adds no listener. A null label adds no Text child, while an empty string
        // adds a Text with no words.
        if (onClick != null) button.onClick.AddListener(onClick);
        if (label != null) Child<Text>(button.gameObject, "Text").text = label;
        return button;
    }

    static UnityAction Call(object target, string method)
    {
        // CreateDelegate binds the named instance method. If no method with that name matches
        // UnityAction, it throws during the build instead of on click.
        return (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, method);
    }
}
