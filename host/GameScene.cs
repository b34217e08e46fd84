// The game scene "Game" and the prefabs the game loads through Resources, as Unity would load them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void BuildGame()
    {
        // An orthographic size of 13 shows 26 world units from top to bottom, y from -13 to 13
        // around the camera. The player point at y -8.3 and the tower tops at y 8 fall inside that
        // range.
        Camera camera = MainCamera();
        camera.orthographicSize = 13f;
        Child<GameParams>(null, "GameParams");
        Child<GameMusic>(null, "GameMusic");

        ControllerCombo combo = Child<ControllerCombo>(null, "ControllerCombo");
        // Each kind gets three banners. A lethal, double or triple clip fires
        // Trigger_Animator_GiveCoins at 0.5 s, and Banners appends Trigger_Animator_Finish at 1 s.
        combo.arrayLethals = Banners<ItemCombo>(combo, "Combo_Lethal", "Trigger_Animator_Finish", (0.5f, "Trigger_Animator_GiveCoins"));
        combo.arrayDouble = Banners<ItemCombo>(combo, "Combo_Double", "Trigger_Animator_Finish", (0.5f, "Trigger_Animator_GiveCoins"));
        combo.arrayTriple = Banners<ItemCombo>(combo, "Combo_Triple", "Trigger_Animator_Finish", (0.5f, "Trigger_Animator_GiveCoins"));
        // The 2X banners get no extra events, so their clip only calls Trigger_Animation_Finish,
        // at 1 s.
        combo.array2X = Banners<Item2X>(combo, "Banner_2X", "Trigger_Animation_Finish");

        ControllerCoinParticles coins = Child<ControllerCoinParticles>(null, "ControllerCoinParticles");
        // The coin prefab is built once: a "coin" sprite at the origin carrying ItemCoin.
        coins.prefabCoin = EngineHost.BuildPrefab(() => Sprite(null, "ItemCoin", "coin", 0, 0).AddComponent<ItemCoin>().gameObject);
        // These set the ranges for each coin particle: speed between 5 and 7, travel distance
        // between 1 and 2.
        coins.speedMin = 5f;
        coins.speedMax = 7f;
        coins.distanceMin = 1f;
        coins.distanceMax = 2f;

        SceneGame game = Child<SceneGame>(null, "SceneGame");
        // Both curves are linear over 0..1. The blast curve rises from 0 to 1, so at time 0.5 it
        // gives 0.5. The fade curve mirrors it, falling from 1 to 0.
        game.curveBlast = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        game.curveFadeOut = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
        game.blastSpeed = 1.5f;
        game.replayXOffsetTotal = 5f;
        // The points are placed relative to SceneGame. The player starts at (-3, -8.3). The four
        // tower points form a rectangle 16 wide and 9 tall, spanning x -8 to 8 and y -1 to 8.
        game.Point_PlayerDefault = Point(game.gameObject, "Point_PlayerDefault", -3f, -8.3f);
        game.Point_Tower_BottomLeft = Point(game.gameObject, "Point_Tower_BottomLeft", -8f, -1f);
        game.Point_Tower_TopLeft = Point(game.gameObject, "Point_Tower_TopLeft", -8f, 8f);
        game.Point_Tower_BottomRight = Point(game.gameObject, "Point_Tower_BottomRight", 8f, -1f);
        game.Point_Tower_TopRight = Point(game.gameObject, "Point_Tower_TopRight", 8f, 8f);
        game.prefabEnemy = EngineHost.BuildPrefab(EnemyPrefab);

        ItemPlayer player = Child<ItemPlayer>(game.gameObject, "ItemPlayer");
        player.Content = Child(player.gameObject, "Content").transform;
        // The trigger box is 2 by 3.6 and centred 1.6 above Content, so in Content's space it
        // covers x -1 to 1 and y -0.2 to 3.4. It is tagged PlayerArea.
        Trigger<BoxCollider2D>(Point(player.Content.gameObject, "PlayerArea", 0f, 1.6f).gameObject, "PlayerArea").size = new Vector2(2f, 3.6f);
        // The player's spell object is created inactive and stored through Set under _itemSpell.
        Set(player, "_itemSpell", Child<ItemSpell>(player.gameObject, "ItemSpell", false));
        game.itemPlayer = player;

        // Both chest items are placed under the camera, not under SceneGame.
        Set(game, "_itemChestFromLine", Child<ItemChestToTake>(camera.gameObject, "ItemChestFromLine"));
        Set(game, "_itemChestForTask", Child<ItemChestToTake>(camera.gameObject, "ItemChestForTask"));

        GameObject canvas = Child(null, "CanvasGame");
        canvas.AddComponent<Canvas>();
        game.UI_GameParams = Child(canvas, "UI_GameParams");
        game.Text_SpellID = Child<Text>(game.UI_GameParams, "Text_SpellID");
        game.Button_Attack = Child<ButtonAttack>(canvas, "Button_Attack");
        game.Button_Attack.gameObject.AddComponent<Image>();
        game.Panel_PlayerStats = Child(canvas, "Panel_PlayerStats");
        // The mana bar is built under the stats panel, but the player holds the reference, so the
        // player must already exist here.
        player.Panel_PlayerMana = ManaBar(game.Panel_PlayerStats);
        // Faded gives each of these panels a CanvasGroup and a FadeAnimator beside the panel
        // component.
        game.Panel_Coins = Faded<PanelCoins>(canvas, "Panel_Coins");
        game.Panel_Coins.transform.localPosition = new Vector3(5f, 12f, 0f);
        game.Panel_Chests = Faded<PanelChestsButton>(canvas, "Panel_Chests");
        game.Panel_Boosts = Faded<PanelBoosts>(canvas, "Panel_Boosts");
        // BoostsInGame reads game.Panel_Boosts and game.itemPlayer.Content, so it must run after
        // both are assigned above.
        BoostsInGame(game);
        game.Panel_Level = Child<PanelLevel>(canvas, "Panel_Level");
        // This prefab is made with new GameObject rather than Child. The level panel keeps the
        // prefab's ItemChestOnLine component, not the object.
        game.Panel_Level.prefabChest = EngineHost.BuildPrefab(() => new GameObject("ItemChestOnLine").AddComponent<ItemChestOnLine>().gameObject).GetComponent<ItemChestOnLine>();
        game.Panel_LevelUp = Child<PanelLevelUp>(canvas, "Panel_LevelUp", false);
        game.Panel_Task = Child<PanelTask>(canvas, "Panel_Task");

        // The tutorial starts inactive. Inside it, the tap-and-hold message and its second line
        // start active, while Good Job starts inactive.
        GameTutorial tutorial = Child<GameTutorial>(canvas, "Game_Tutorial", false);
        tutorial.Message_TAPHOLD = Child<CanvasGroup>(tutorial.gameObject, "Message_TAPHOLD");
        Child<Text>(tutorial.Message_TAPHOLD.gameObject, "Text").text = "TAP AND HOLD TO SHOOT";
        tutorial.GO_Text2 = Child(tutorial.Message_TAPHOLD.gameObject, "Text2");
        Child<Text>(tutorial.GO_Text2, "Text").text = "MOVE YOUR FINGER TO AIM";
        tutorial.Message_GoodJob = Child<CanvasGroup>(tutorial.gameObject, "Message_GoodJob", false);
        Child<Text>(tutorial.Message_GoodJob.gameObject, "Text").text = "GOOD JOB";
        game.Game_Tutorial = tutorial;

        // The coin exchange pop-up from Popups gets the same wiring through ExchangePanel as in
        // the menu scene.
        game.sceneFinish = Finish(canvas);
        ExchangePanel(Popups(canvas).Panel_BuyMissingCoins);
    }

    /// <summary>The finish screen: the back; the content its clips show and hide (Hide ends by switching
    /// it off): results, task, replay, home with the upgrade badge, share; the revive button, which wakes
    /// with the scene and pops in and out by itself.</summary>
    static SceneFinish Finish(GameObject canvas)
    {
        SceneFinish finish = Child<SceneFinish>(canvas, "SceneFinish");
        finish.animatorFinish = finish.gameObject.AddComponent<Animator>();
        // Show has no events. Hide's only event sits at 0.3 s, its full length, so
        // Trigger_Animation_Hide runs once the clip has played out.
        finish.animatorFinish.AddClip("Show", 0.5f);
        finish.animatorFinish.AddClip("Hide", 0.3f, (0.3f, "Trigger_Animation_Hide"));
        // The back and the content each get their own CanvasGroup, so the finish animation can
        // fade them separately.
        finish.GO_FinishBack = Child(finish.gameObject, "GO_FinishBack");
        finish.canvasGroup_Finish = finish.GO_FinishBack.AddComponent<CanvasGroup>();
        finish.GO_Content = Child(finish.gameObject, "GO_Content");
        finish.canvasGroup = finish.GO_Content.AddComponent<CanvasGroup>();
        GameObject content = finish.GO_Content;
        finish.SC_Panel_Results = Faded<FadeAnimator>(content, "SC_Panel_Results");
        // The four result texts sit under the results panel but are assigned to the finish fields
        // of the same names.
        foreach (string field in new[] { "TX_LethalKills", "TX_DoubleKills", "TX_TripleKills", "TX_ComboCoins" })
            Set(finish, field, Child<Text>(finish.SC_Panel_Results.gameObject, field));
        finish.Panel_Task = Child<PanelTask>(content, "Panel_Task");
        // Revive hangs off the finish object, not GO_Content, so the content group's alpha and
        // interactivity do not reach it.
        finish.Button_Revive = Child<ButtonRevive>(finish.gameObject, "Button_Revive");
        finish.Button_Revive.GO_Container = Child(finish.Button_Revive.gameObject, "GO_Container");
        finish.Text_ReviveCoins = Child<Text>(finish.Button_Revive.GO_Container, "Text_ReviveCoins");
        ButtonScale revive = finish.Button_Revive.gameObject.AddComponent<ButtonScale>();
        // The ButtonScale is given a fresh click event here, and only then does the revive handler
        // get added to it.
        revive.onClick = new Button.ButtonClickedEvent();
        revive.onClick.AddListener(finish.Trigger_ButtonClick_Revive);
        ButtonTo(content, "Button_Replay", finish.Trigger_ButtonClick_Replay, "REPLAY");
        GameObject home = ButtonTo(content, "Button_Home", finish.Trigger_ButtonClick_Home, "HOME").gameObject;
        // The upgrade badge sits inside the Home button.
        finish.CG_UpgadeNotification = Child<CanvasGroup>(home, "CG_UpgadeNotification");
        finish.SC_NotificationItem = Child<NotificationItem>(finish.CG_UpgadeNotification.gameObject, "SC_NotificationItem");
        ButtonTo(content, "Button_Share", finish.Trigger_ButtonClick_Share, "SHARE");
        ButtonTo(content, "Button_Boost", finish.Trigger_ButtonClick_Boost, "BOOSTS");
        // Hint creates the force-to-upgrade hint inactive, with its pointer icon.
        finish.SC_ForceToUpgrade = Hint(content, "SC_ForceToUpgrade");
        finish.prefabPanelNewItemsInGame = BlankPanel("PanelNewItemsInGame");
        finish.prefabPanelNotEnoughCoinsInGame = BlankPanel("PanelNotEnoughCoinsInGame");
        return finish;
    }

    /// <summary>The player's mana bar: its level and dividers (not drawn), the shield marker's two icons, and the
    /// mana boost's icon, off until a boost raises the fill rate.</summary>
    static PanelPlayerMana ManaBar(GameObject parent)
    {
        PanelPlayerMana mana = Child<PanelPlayerMana>(parent, "Panel_PlayerMana");
        // This is the bar's width in UI units. Its single Line entry serves as the divider
        // template.
        mana.totalWidth = 400f;
        mana.Container_Lines = Child<RectTransform>(mana.gameObject, "Container_Lines");
        mana.arrayLines = new List<RectTransform> { Child<RectTransform>(mana.Container_Lines.gameObject, "Line") };
        mana.Container_Shield = Child<RectTransform>(mana.gameObject, "Container_Shield");
        mana.Icon_Shield_Passive = Icon(mana.Container_Shield.gameObject, "Icon_Shield_Passive", "shield_passive");
        mana.Icon_Shield_Active = Icon(mana.Container_Shield.gameObject, "Icon_Shield_Active", "shield_active");
        // The mana-boost icon's object starts inactive. The Image is its child, so it shows only
        // when that object is switched on.
        mana.GO_Icon_Mana_Boost = Child(mana.gameObject, "GO_Icon_Mana_Boost", false);
        mana.IMG_Icon_Mana_Boost = Child<Image>(mana.GO_Icon_Mana_Boost, "IMG_Icon_Mana_Boost");
        return mana;
    }

    /// <summary>A pop-up without its art: a placeholder image and the button that closes it.</summary>
    static GameObject BlankPanel(string name)
    {
        // The sprite is loaded as Sprites/Other/ plus the panel's own name. Close calls
        // AnimationEvent_Deactivate directly, with no clip, so it switches the panel off at once.
        return EngineHost.BuildPrefab(() =>
        {
            Image panel = Icon(null, name, name);
            ButtonTo(panel.gameObject, "Button_Close", panel.gameObject.AddComponent<AnimationEventHelper>().AnimationEvent_Deactivate, "CLOSE");
            return panel.gameObject;
        });
    }

    /// <summary>
    /// Registers a factory for each prefab path the game loads through Resources, so the object is
    /// built only when that path is asked for.
    /// </summary>
    static void RegisterGamePrefabs()
    {
        foreach (Chars id in Enum.GetValues(typeof(Chars)))
            if (id != Chars.None) EngineHost.RegisterPrefab("Chars/Game/Prefabs/ItemChar_" + id, () => CharPrefab(id.ToString()));
        foreach (Spells id in Enum.GetValues(typeof(Spells)))
            if (id != Spells.None) EngineHost.RegisterPrefab("Spells/Game/Prefabs/ItemSpell_" + id, () => SpellPrefab(id.ToString()));
        // Every type in BaseBackground's assembly that derives from it is registered. Replace
        // drops each "Background" in the name, so a class XBackground registers as Background_X.
        foreach (Type type in typeof(BaseBackground).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(BaseBackground))))
            EngineHost.RegisterPrefab("Locations/Game/Prefabs/Background_" + type.Name.Replace("Background", ""), () => BackgroundPrefab(type));
    }

    static Transform Point(GameObject parent, string name, float x, float y)
    {
        // Creates the child and sets its local position, with z fixed at 0.
        Transform t = Child(parent, name).transform;
        t.localPosition = new Vector3(x, y, 0f);
        return t;
    }

    /// <summary>An object with a placeholder sprite named after the art it stands for.</summary>
    static GameObject Sprite(GameObject parent, string name, string sprite, float x, float y)
    {
        GameObject go = Point(parent, name, x, y).gameObject;
        // The sprite is loaded by its raw name, without the Sprites/Other/ prefix that Icon adds.
        go.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(sprite);
        return go;
    }

    static T Trigger<T>(GameObject go, string tag) where T : Collider2D
    {
        // The tag is set first, and the collider is then marked as a trigger, so overlaps are
        // reported instead of blocking.
        go.tag = tag;
        T collider = go.AddComponent<T>();
        collider.isTrigger = true;
        return collider;
    }

    /// <summary>A panel faded by its FadeAnimator through the CanvasGroup beside it.</summary>
    static T Faded<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = Child(parent, name);
        go.AddComponent<CanvasGroup>();
        // When T is FadeAnimator itself, this step is skipped, so the object ends with exactly one
        // FadeAnimator.
        if (typeof(T) != typeof(FadeAnimator)) go.AddComponent<FadeAnimator>();
        return go.AddComponent<T>();
    }

    /// <summary>Banners that play their clip when shown; the clip's events pay and end them.</summary>
    static T[] Banners<T>(Component parent, string name, string finish, params (float, string)[] events) where T : Component
    {
        // There are always three banners, named name0 to name2, all using the sprite named name.
        T[] banners = new T[3];
        for (int i = 0; i < banners.Length; i++)
        {
            GameObject go = Sprite(parent.gameObject, name + i, name, 0, 0);
            go.SetActive(false);
            // The finish event is appended after the caller's events at 1 s, the clip's length.
            // For example, the combo banners get (0.5 GiveCoins) then (1 finish).
            go.AddComponent<Animator>().AddClip("", 1f, events.Append((1f, finish)).ToArray());
            banners[i] = go.AddComponent<T>();
        }
        return banners;
    }

    static GameObject EnemyPrefab()
    {
        GameObject root = new GameObject("ItemEnemy");
        ItemEnemyNew enemy = root.AddComponent<ItemEnemyNew>();
        enemy.Content = Child(root, "Content").transform;
        // The health bar sits at (-1, 3.4) on the enemy root, with a total width of 2 and one Line
        // as its divider template.
        enemy.Panel_HealthBar = Point(root, "Panel_HealthBar", -1f, 3.4f).gameObject.AddComponent<PanelEnemyHealthBar>();
        enemy.Panel_HealthBar.totalWidth = 2f;
        enemy.Panel_HealthBar.Container_Lines = Child(enemy.Panel_HealthBar.gameObject, "Container_Lines").transform;
        enemy.Panel_HealthBar.arrayLines = new List<Transform> { Child<SpriteRenderer>(enemy.Panel_HealthBar.Container_Lines.gameObject, "Line").transform };
        Set(enemy, "headAngleAnimation", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)));
        // Each enemy sways with an amplitude between 0.3 and 0.8 at speed 2, and waits between 2
        // and 3 seconds between shots.
        enemy.amplitudeMin = 0.3f;
        enemy.amplitudeMax = 0.8f;
        enemy.amplitudeSpeed = 2f;
        enemy.shootTimeMin = 2f;
        enemy.shootTimeMax = 3f;
        // The enemy's spell object is created inactive, as the player's is.
        Set(enemy, "_itemSpell", Child<ItemSpell>(root, "ItemSpell", false));
        return root;
    }

    /// <summary>A character: body and head art, hit colliders (Body on the body, Head beside it,
    /// both three levels under the Character that holds the instance), the arm with the wand.</summary>
    static GameObject CharPrefab(string id)
    {
        GameObject root = new GameObject("ItemChar_" + id);
        ItemChar item = root.AddComponent<ItemChar>();
        Child(root, "Point_Bottom");
        Point(root, "Point_Center", 0f, 1.2f);
        GameObject body = Sprite(root, "body", id + "_body", 0f, 0f);
        // With height 1.5 and offset 0.75, the body box runs from y 0 to 1.5, so its bottom sits
        // at the body's origin.
        BoxCollider2D bodyCollider = Trigger<BoxCollider2D>(body, "Body");
        bodyCollider.size = new Vector2(1.2f, 1.5f);
        bodyCollider.offset = new Vector2(0f, 0.75f);
        Sprite(body, "head", id + "_head", 0f, 1.95f);
        // The head collider is placed on a point under the root, at the same height of 1.95 as the
        // head sprite under the body, which sits at the root origin.
        Trigger<CircleCollider2D>(Point(root, "Head", 0f, 1.95f).gameObject, "Head").radius = 0.4f;
        item.Hand_Right = Point(root, "Hand_Right", 0.35f, 1.1f);
        // In root space, ignoring rotation and scale, the hand is at (0.35, 1.1), the wand at
        // (0.75, 1.1) and its target at (1.35, 1.1).
        item.Wand = Point(item.Hand_Right.gameObject, "Wand", 0.4f, 0f).gameObject.AddComponent<ItemWand>();
        item.Wand.PointTarget = Point(item.Wand.gameObject, "PointTarget", 0.6f, 0f);
        // The trail starts inactive. BlowSystem is a plain object holding the trail and the body
        // transform.
        item.Blow_System = new BlowSystem { GO_Trail = Child(root, "Trail", false), body = body.transform };
        return root;
    }

    static GameObject SpellPrefab(string id)
    {
        GameObject root = new GameObject("ItemSpell_" + id);
        // Each spell prefab builds its own bullet prefab when its factory runs. The bullet uses
        // the sprite "bullet_" plus the id and an untagged trigger circle of radius 0.25.
        root.AddComponent<ItemSpell>().prefabBullet = EngineHost.BuildPrefab(() =>
        {
            GameObject bullet = Sprite(null, "ItemBullet", "bullet_" + id, 0f, 0f);
            bullet.AddComponent<ItemBullet>();
            Trigger<CircleCollider2D>(bullet, "Untagged").radius = 0.25f;
            return bullet;
        });
        return root;
    }

    /// <summary>A location: two parallax rows of two tiles each, and the props its class moves.</summary>
    static GameObject BackgroundPrefab(Type type)
    {
        string id = type.Name.Replace("Background", "");
        GameObject root = new GameObject("Background_" + id);
        BaseBackground background = (BaseBackground)root.AddComponent(type);
        background.arrayParalaxRows = new List<DataParalaxRow>();
        for (int r = 0; r < 2; r++)
        {
            // Row 0 gets speedScale 0.2 and row 1 gets 0.5.
            DataParalaxRow row = new DataParalaxRow { speedScale = 0.2f + 0.3f * r, arrayBackgrounds = new List<ItemBack>() };
            for (int i = 0; i < 2; i++)
            {
                // The tiles sit at x 0 and 16 and are 16 wide, so the second starts where the
                // first ends. Row 0 sits at y 8 and row 1 at y 2.
                ItemBack tile = Sprite(root, "Row" + r + "_" + i, id + "_row" + r, i * 16f, 8f - 6f * r).AddComponent<ItemBack>();
                tile.width = 16f;
                row.arrayBackgrounds.Add(tile);
            }
            background.arrayParalaxRows.Add(row);
        }
        // GetFields with no flags returns public fields only, including the prop fields each
        // background class declares.
        foreach (FieldInfo f in type.GetFields())
        {
            // For a generic field such as a List, the first type argument is taken as the prop
            // type. For any other field, its own type is used.
            Type item = f.FieldType.IsGenericType ? f.FieldType.GetGenericArguments()[0] : f.FieldType;
            // Fields whose type is not a MonoBehaviour are skipped, as are fields the class has
            // already filled.
            if (!item.IsSubclassOf(typeof(MonoBehaviour)) || f.GetValue(background) != null) continue;
            // A plain field gets one prop and a list field gets two. They are placed at (4, 20)
            // and (12, 16), each with the sprite id_fieldName, then tuned.
            Component[] props = Enumerable.Range(0, f.FieldType == item ? 1 : 2)
                .Select(i => Tune(Sprite(root, f.Name + i, id + "_" + f.Name, 4f + 8f * i, 20f - 4f * i).AddComponent(item))).ToArray();
            if (f.FieldType == item) f.SetValue(background, props[0]);
            else
            {
                // A new instance of the field's own list type is created, filled with the props,
                // and stored on the background.
                IList values = (IList)Activator.CreateInstance(f.FieldType);
                foreach (Component p in props) values.Add(p);
                f.SetValue(background, values);
            }
        }
        // The background itself is tuned after its props, with the same name table.
        Tune(background);
        return root;
    }

    /// <summary>The speeds and ranges a location's props move by, as their prefabs would hold them.</summary>
    static Component Tune(Component c)
    {
        // This table maps field names to values. A name is applied to any component that has a
        // matching field.
        var values = new (string, float)[] { ("speedMoon", 1f), ("moonPower", 0.3f), ("speedMountain", 1f), ("mountainPower", 0.5f),
            ("minTime", 3f), ("maxTime", 6f), ("speedMin", 0.5f), ("speedMax", 1f), ("rotationSpeed", 1f), ("rotationAmplitude", 0.3f),
            ("trainSpeed", 6f), ("minDelay", 2f), ("maxDelay", 5f), ("speed", 3f) };
        foreach ((string name, float value) in values)
        {
            FieldInfo f = c.GetType().GetField(name);
            // Only public fields that exist and are float are set. A component with no matching
            // names comes back unchanged.
            if (f != null && f.FieldType == typeof(float)) f.SetValue(c, value);
        }
        return c;
    }
}
