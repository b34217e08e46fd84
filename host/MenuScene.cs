// The menu scene "MainMenu": its screens, tab bar, bars and pop-ups, as Unity would load them.
using UnityEngine;

public static partial class Scenes
{
    static void BuildMainMenu()
    {
        MainCamera();
        GameObject canvas = Child(null, "Canvas");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<CanvasLayer>();
        PanelsManager panels = canvas.AddComponent<PanelsManager>();
        GameObject splash = Child(canvas, "panelSplash", false);
        splash.AddComponent<AnimationEventHelper>();
        splash.AddComponent<Animator>().AddClip("", 3f, (0.1f, "AnimationEvent_PlaySplashSound"), (3f, "AnimationEvent_OnSplashEnded"));
        Set(panels, "panelSplash", splash);
        Child<PanelUpper>(canvas, "panelUpper", false);
        Set(panels, "panelUpper", canvas.transform.Find("panelUpper").gameObject);
        GameObject tabs = Child(canvas, "panelTabs", false);
        tabs.AddComponent<PanelTab>();
        Set(panels, "panelTabs", tabs);
        Set(panels, "panelPermanentBoost", Child<PanelPermanentBoost>(canvas, "panelPermanentBoost", false));
        Set(panels, "panelSpecialOffer", Child<PanelSpecialOffer>(canvas, "panelSpecialOffer", false));
        Set(panels, "panelSuggestIdea", Child<PanelSuggestIdea>(canvas, "panelSuggestIdea", false));
        Popups(canvas);
    }
}
