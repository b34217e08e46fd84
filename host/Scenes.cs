// The scenes that Unity would load from its assets, built in code: the boot scene here, the
// menu and the game beside it.
using System;
using UnityEngine;

public static partial class Scenes
{
    public const string Boot = "Boot";
    public const string MainMenu = "MainMenu";
    public const string Game = "Game";

    public static void RegisterAll()
    {
        EngineHost.RegisterScene(Boot, BuildBoot);
        EngineHost.RegisterScene(MainMenu, BuildMainMenu);
        EngineHost.RegisterScene(Game, BuildGame);
        RegisterGamePrefabs();
    }

    public static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    public static T Child<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        return Child(parent, name, active).AddComponent<T>();
    }

    public static void MainCamera()
    {
        GameObject go = Child(null, "Main Camera");
        go.tag = "MainCamera";
        Camera camera = go.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 5f;
    }

    static void BuildBoot()
    {
        MainCamera();
        GameObject manager = Child(null, "Manager");
        manager.AddComponent<Manager>();
        manager.AddComponent<ManagerGame>();
        manager.AddComponent<ManagerAds>();
        manager.AddComponent<ManagerAnalytics>();
        manager.AddComponent<ManagerTime>();
        manager.AddComponent<ManagerResources>();
        manager.AddComponent<ManagerPurchase>();
        Child<DoorsMenu>(manager, "DoorsMenu");
        Child<DoorsGlobal>(manager, "DoorsGlobal");
        Child<Canvas>(null, "ButtonAds").gameObject.AddComponent<ButtonAds>();
        Child<MainLoader>(null, "MainLoader");
    }

    /// <summary>The scene's pop-up panels, each closed until it is opened.</summary>
    public static CanvasPanels Popups(GameObject canvas)
    {
        CanvasPanels popups = Child<CanvasPanels>(canvas, "CanvasPanels");
        foreach (System.Reflection.FieldInfo f in typeof(CanvasPanels).GetFields())
            if (typeof(Component).IsAssignableFrom(f.FieldType))
                f.SetValue(popups, Child(popups.gameObject, f.Name, false).AddComponent(f.FieldType));
        return popups;
    }

    /// <summary>Sets a serialized field, as the scene file would.</summary>
    public static void Set(object target, string field, object value)
    {
        Type type = target.GetType();
        while (type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) == null)
            type = type.BaseType;
        type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }
}
