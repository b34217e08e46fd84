// The scenes that Unity would load from its assets, built in code: the boot scene here, the
// menu and the game beside it.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// These names are the keys for RegisterScene and the names passed to SceneManager.LoadScene.
    /// DoorsGlobal loads "MainMenu" and "Game" by literal strings, so those must match.
    /// </summary>
    public const string Boot = "Boot";
    public const string MainMenu = "MainMenu";
    public const string Game = "Game";

    /// <summary>
    /// Must run before the boot scene is loaded, which is the order Program uses.
    /// </summary>
    public static void RegisterAll()
    {
        EngineHost.RegisterScene(Boot, BuildBoot);
        EngineHost.RegisterScene(MainMenu, BuildMainMenu);
        EngineHost.RegisterScene(Game, BuildGame);
        RegisterGamePrefabs();
    }

    /// <summary>
    /// SetParent with false keeps the local position rather than the world one. A null parent
    /// leaves the object at the scene root.
    /// </summary>
    public static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The component is added after SetActive, so on an inactive child its Awake waits until the
    /// object is first activated.
    /// </summary>
    public static T Child<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        return Child(parent, name, active).AddComponent<T>();
    }

    /// <summary>
    /// The "MainCamera" tag is what lets Camera.main find this camera, and Show relies on it for
    /// sprite positions. An orthographic size of 5 shows 5 world units above and below the centre.
    /// </summary>
    public static Camera MainCamera()
    {
        GameObject go = Child(null, "Main Camera");
        go.tag = "MainCamera";
        Camera camera = go.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 5f;
        return camera;
    }

    /// <summary>
    /// Every manager shares the one root Manager object, and the two door components sit in
    /// children of it.
    /// </summary>
    static void BuildBoot()
    {
        MainCamera();
        GameObject manager = Child(null, "Manager");
        manager.AddComponent<Manager>();
        // Analytics wakes first (its script execution order), so the data version ManagerGame sends on waking reaches it.
        manager.AddComponent<ManagerAnalytics>();
        manager.AddComponent<ManagerGame>();
        manager.AddComponent<ManagerAds>();
        manager.AddComponent<ManagerTime>();
        manager.AddComponent<ManagerResources>();
        manager.AddComponent<ManagerPurchase>();
        Child<DoorsMenu>(manager, "DoorsMenu");
        Child<DoorsGlobal>(manager, "DoorsGlobal");
        BuildButtonAds();
        Child<MainLoader>(null, "MainLoader");
    }

    /// <summary>The gift chest button: its pieces sit on the sliding container, which its ButtonScale clicks.</summary>
    static void BuildButtonAds()
    {
        // The Canvas and ButtonAds share one root object, and every piece below is wired into
        // ButtonAds's fields.
        ButtonAds ads = Child<Canvas>(null, "ButtonAds").gameObject.AddComponent<ButtonAds>();
        GameObject container = Child(ads.gameObject, "GO_Container");
        ads.GO_Container = (RectTransform)container.transform;
        ads.Button_Scale = Child<ButtonScale>(container, "Button_Scale");
        // The click event is created here and only Trigger_ButtonClick is added to it, so a click
        // on Button_Scale reaches ButtonAds.
        ads.Button_Scale.onClick = new Button.ButtonClickedEvent();
        ads.Button_Scale.onClick.AddListener(ads.Trigger_ButtonClick);
        GameObject button = ads.Button_Scale.gameObject;
        ads.GO_ItemChest = (RectTransform)Child(button, "GO_ItemChest").transform;
        ads.ImageChest = Child<Image>(ads.GO_ItemChest.gameObject, "ImageChest");
        ads.ItemChestAnimator = ads.GO_ItemChest.gameObject.AddComponent<Animator>();
        ads.Text_Time = Child<Text>(button, "Text_Time");
        Text open = Child<Text>(button, "GO_Open");
        open.text = "OPEN";
        ads.GO_Open = open.gameObject;
        Text notAvailable = Child<Text>(button, "GO_NotAvailable");
        notAvailable.text = "NOT AVAILABLE";
        ads.GO_NotAvailable = notAvailable.gameObject;
        Image iconAds = Child<Image>(button, "IconAds");
        // Resources.Load returns null when no sprite is found at that path, and Show would then
        // print "[none]" for this icon.
        iconAds.sprite = Resources.Load<Sprite>("Sprites/Other/icon_ads");
        ads.IconAds = iconAds.gameObject;
    }

    /// <summary>The scene's pop-up panels, each closed until it is opened.</summary>
    public static CanvasPanels Popups(GameObject canvas)
    {
        CanvasPanels popups = Child<CanvasPanels>(canvas, "CanvasPanels");
        // Each public field of CanvasPanels whose type derives from Component gets an inactive
        // child named after the field, holding that component. Because the child is inactive, the
        // panel's Awake waits until it is first opened.
        foreach (System.Reflection.FieldInfo f in typeof(CanvasPanels).GetFields())
            if (typeof(Component).IsAssignableFrom(f.FieldType))
                f.SetValue(popups, Child(popups.gameObject, f.Name, false).AddComponent(f.FieldType));
        // Panel_OpenChest is only set by the loop above, so this call must come after it.
        OpenChestPanel(popups.Panel_OpenChest);
        BoostPopups(popups);
        return popups;
    }

    /// <summary>Sets a serialized field, as the scene file would.</summary>
    public static void Set(object target, string field, object value)
    {
        // GetField does not return private fields declared in a base class, so the walk goes up
        // one base type at a time until one declares the field. If no type in the chain declares
        // it, type becomes null and the lookup throws NullReferenceException.
        Type type = target.GetType();
        while (type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) == null)
            type = type.BaseType;
        type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }
}
