/*
 * Switches the menu between its scenes and keeps the shared parts in step with the chosen scene:
 * the top panel, tabs, back shadow, canvas layer, music volume and special-offer button. A scene
 * change either goes straight through SetScene or first waits for DoorsMenu to close, using
 * coroutines that sleep for its ClosingTime and then call SetScene. ManagerApp.currentSceneID and
 * prevSceneID hold the shared state. SetScene ignores a request for the scene that is already
 * current, and the chest flow sets the current scene to NONE so a later switch back is not
 * skipped. A static Instance, set in Awake, lets other panels reach this object and run coroutines
 * on it.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelsManager : MonoBehaviour
{
    /// <summary>
    /// currentScene is the active SceneBase, or null. GetSceneByID searches arrayScenes in order by
    /// sceneID.
    /// </summary>
    public SceneBase currentScene;
    public List<SceneBase> arrayScenes;

    [SerializeField] private GameObject panelSplash;
    [SerializeField] private GameObject panelUpper;
    [SerializeField] private GameObject panelTabs;
    [SerializeField] private GameObject GO_ItemBackShadow;
    [SerializeField] private GameObject GO_SpecialOffer;
    [SerializeField] private GameObject GO_SuggestIdea;


    [SerializeField] private PanelPermanentBoost panelPermanentBoost;
    [SerializeField] private PanelSpecialOffer panelSpecialOffer;
    [SerializeField] private PanelSuggestIdea panelSuggestIdea;

    /// <summary>
    /// The special offer found at start or when the menu reopens. While it is non-null, leaving the
    /// BANK scene brings the offer button back.
    /// </summary>
    private DataInAppAction _inAppAction;
    
    public static PanelsManager Instance { get; private set; }

    private void Awake()
    {
        // Set in Awake so that other objects can use it from their Start methods; a second
        // instance would replace the first.
        Instance = this;
    }

    private void Start()
    {
        ManagerAds.Instance.HideBanner();
        ButtonAds.Instance.SetPlaceY(false);
        // At stage 0 the splash is shown and the first-load flag is reset, and no scene is opened.
        // At later stages music starts, the offer button appears if there is an offer, and HEROES
        // opens.
        if (ManagerGame.gameStage == 0)
        {
            PlayerPrefs.SetInt("IsMenuLoadedForFirstTime", 0);
            panelSplash.SetActive(true);
        }
        else
        {
            ItemAudioSource itemASMusic = ManagerSounds.GetItemAudioSource("music");
            // An existing music source is faded to full volume over 0.1 s instead of being started
            // again.
            if (itemASMusic != null)
            {
                itemASMusic.ChangeVolume(1, 0.1f);    
            }
            else
            {
                ManagerSounds.PlayBackground("music");    
            }
            

            _inAppAction = ManagerGame.Instance.GetSpecificSpecialOffer();
            if (_inAppAction != null)
            {
                GO_SpecialOffer.SetActive(true);
            }
            SetScene(AppScene.HEROES);
        }
    }


    private void OnDestroy()
    {

    }

    public void SetScene(AppScene scene)
    {
        // Choosing the current scene again does nothing, so Hide and Activate are not called and
        // the layout is not reset.
        if (ManagerApp.currentSceneID == scene)
            return;

        ManagerApp.currentSceneID = scene;

        if (currentScene != null)
        {
            currentScene.Hide();
        }

        currentScene = GetSceneByID(ManagerApp.currentSceneID);

        if (currentScene != null)
        {
            currentScene.Activate();
        }



        // The offer button is hidden while BANK is open. On any other scene it is shown again, but
        // only when an offer was found.
        if (ManagerApp.currentSceneID == AppScene.BANK && GO_SpecialOffer.activeSelf)
        {
            GO_SpecialOffer.SetActive(false);
        }
        else if (_inAppAction != null && !GO_SpecialOffer.activeSelf)
        {
            GO_SpecialOffer.SetActive(true);
        }

        // The back shadow is cleared here and turned back on below only for HEROES, WANDS and
        // SPELLS.
        GO_ItemBackShadow.SetActive(false);

        // Each branch sets the canvas layer, the top panel and tabs, and the music level for its
        // scene. QUIZ hides the top panel and tabs and keeps music at full volume. LOCATIONS fades
        // the music to silence over 0.1 s, and every other listed scene fades it back to full.
        // WANDS and SPELLS do not call SelectTab. A scene with no branch, such as NONE, keeps the
        // previous settings apart from the cleared shadow.
        if (ManagerApp.currentSceneID == AppScene.QUIZ)
        {
            CanvasLayer.SetLayer(0);
            panelUpper.SetActive(false);
            panelTabs.SetActive(false);

            ItemAudioSource itemASMusic = ManagerSounds.GetItemAudioSource("music");
            if (itemASMusic != null && itemASMusic.volume < 1)
            {
                itemASMusic.ChangeVolume(1, 0.1f);    
            }


        }
        else if (ManagerApp.currentSceneID == AppScene.LOCATIONS)
        {
            CanvasLayer.SetLayer(10);
            panelUpper.SetActive(true);
            panelTabs.SetActive(true);
            ButtonAds.Instance.Activate();

            PanelTab.Instance.SelectTab(ManagerApp.currentSceneID);

            ItemAudioSource itemASMusic = ManagerSounds.GetItemAudioSource("music");
            if (itemASMusic != null && itemASMusic.volume > 0)
            {
                itemASMusic.ChangeVolume(0, 0.1f);
            }
        }
        else if (ManagerApp.currentSceneID == AppScene.HEROES)
        {
            CanvasLayer.SetLayer(20);
            panelUpper.SetActive(true);
            panelTabs.SetActive(true);
            GO_ItemBackShadow.SetActive(true);
            ButtonAds.Instance.Activate();

            PanelTab.Instance.SelectTab(ManagerApp.currentSceneID);

            ItemAudioSource itemASMusic = ManagerSounds.GetItemAudioSource("music");
            if (itemASMusic != null && itemASMusic.volume < 1)
            {
                itemASMusic.ChangeVolume(1, 0.1f);
            }
        }
        else if (ManagerApp.currentSceneID == AppScene.WANDS)
        {
            CanvasLayer.SetLayer(30);
            panelUpper.SetActive(true);
            panelTabs.SetActive(true);
            GO_ItemBackShadow.SetActive(true);
            ButtonAds.Instance.Activate();

            ItemAudioSource itemASMusic = ManagerSounds.GetItemAudioSource("music");
            if (itemASMusic != null && itemASMusic.volume < 1)
            {
                itemASMusic.ChangeVolume(1, 0.1f);    
            }
        }
        else if (ManagerApp.currentSceneID == AppScene.SPELLS)
        {
            CanvasLayer.SetLayer(50);
            panelUpper.SetActive(true);
            panelTabs.SetActive(true);
            GO_ItemBackShadow.SetActive(true);
            ButtonAds.Instance.Activate();

            ItemAudioSource itemASMusic = ManagerSounds.GetItemAudioSource("music");
            if (itemASMusic != null && itemASMusic.volume < 1)
            {
                itemASMusic.ChangeVolume(1, 0.1f);
            }
        }
        else if (ManagerApp.currentSceneID == AppScene.CHESTS)
        {
            CanvasLayer.SetLayer(0);
            panelUpper.SetActive(true);
            panelTabs.SetActive(true);
            ButtonAds.Instance.Activate();

            PanelTab.Instance.SelectTab(ManagerApp.currentSceneID);

            ItemAudioSource itemASMusic = ManagerSounds.GetItemAudioSource("music");
            if (itemASMusic != null && itemASMusic.volume < 1)
            {
                itemASMusic.ChangeVolume(1, 0.1f);
            }
        }
        else if (ManagerApp.currentSceneID == AppScene.BOOSTS)
        {
            CanvasLayer.SetLayer(0);
            panelUpper.SetActive(true);
            panelTabs.SetActive(true);
            ButtonAds.Instance.Activate();

            PanelTab.Instance.SelectTab(ManagerApp.currentSceneID);

            ItemAudioSource itemASMusic = ManagerSounds.GetItemAudioSource("music");
            if (itemASMusic != null && itemASMusic.volume < 1)
            {
                itemASMusic.ChangeVolume(1, 0.1f);
            }
        }
        else if (ManagerApp.currentSceneID == AppScene.BANK)
        {
            CanvasLayer.SetLayer(0);
            panelUpper.SetActive(true);
            panelTabs.SetActive(true);
            ButtonAds.Instance.Activate();

            PanelTab.Instance.SelectTab(ManagerApp.currentSceneID);

            ItemAudioSource itemASMusic = ManagerSounds.GetItemAudioSource("music");
            if (itemASMusic != null && itemASMusic.volume < 1)
            {
                itemASMusic.ChangeVolume(1, 0.1f);
            }
        }
    }

    /// <summary>
    /// Hides the offer button and the shadow, starts the doors' close-open animation, and opens the
    /// chest once the doors have had their closing time.
    /// </summary>
    public void OpenLastChest()
    {
        if (GO_SpecialOffer.activeSelf)
        {
            GO_SpecialOffer.SetActive(false);
        }

        GO_ItemBackShadow.SetActive(false);
        DoorsMenu.Instance.CloseOpen();

        StartCoroutine(OnChestPurchasedCoroutine());
    }


    public void BackToScreens()
    {
        if (ManagerApp.currentSceneID == AppScene.HEROES)
        {
            GO_ItemBackShadow.SetActive(true);
        }
        else if (ManagerApp.currentSceneID == AppScene.WANDS)
        {
            GO_ItemBackShadow.SetActive(true);
        }
        else if (ManagerApp.currentSceneID == AppScene.SPELLS)
        {
            GO_ItemBackShadow.SetActive(true);
        }
    }

    IEnumerator OnChestPurchasedCoroutine()
    {
        yield return new WaitForSeconds(DoorsMenu.Instance.ClosingTime);

        // The scene being left is saved so OpenLastScene can return to it. Setting the current
        // scene to NONE means SetScene will not skip that return as a repeat.
        ManagerApp.prevSceneID = ManagerApp.currentSceneID;
        ManagerApp.currentSceneID = AppScene.NONE;

        // The chest panel opens first; then every scene is hidden, along with the top panel and
        // the tabs.
        CanvasPanels.Instance.Panel_OpenChest.Activate(ManagerGame.Instance.Player.GetLastChest());
        HideAllScenes();
    }

    public void OnChestPriceReceived()
    {
        // Returns to the scene saved when the chest opened.
        OpenLastScene();
    }

    IEnumerator OnChestPriceReceivedCoroutine()
    {
        yield return new WaitForSeconds(DoorsMenu.Instance.ClosingTime);
    }

    /// <summary>
    /// Waits the doors' ClosingTime before switching, so the scene changes only after the doors
    /// have had time to close.
    /// </summary>
    IEnumerator OpenPanelDelayedCoroutine(AppScene sceneID)
    {
        yield return new WaitForSeconds(DoorsMenu.Instance.ClosingTime);
        SetScene(sceneID);
    }

    public void OpenCharsPanelFromWandsPanel()
    {
        DoorsMenu.Instance.CloseOpen(true);

        // StopAllCoroutines drops any pending coroutine on this object, including another delayed
        // switch, so repeated taps end in a single SetScene for the last request.
        StopAllCoroutines();
        StartCoroutine(OpenPanelDelayedCoroutine(AppScene.HEROES));
    }

    public void OpenCharsPanelFromSpellsPanel()
    {
        DoorsMenu.Instance.CloseOpen(true);

        StopAllCoroutines();
        StartCoroutine(OpenPanelDelayedCoroutine(AppScene.HEROES));
    }

    public void OpenLastScene()
    {
        // Returning to HEROES passes true to CloseOpen, as the other hero-related switches do;
        // other scenes use the default.
        if (ManagerApp.prevSceneID == AppScene.HEROES)
        {
            DoorsMenu.Instance.CloseOpen(true);
        }
        else
        {
            DoorsMenu.Instance.CloseOpen();
        }

        StopAllCoroutines();
        StartCoroutine(OpenPanelDelayedCoroutine(ManagerApp.prevSceneID));
    }

    public void OpenWandsFromChars()
    {
        DoorsMenu.Instance.CloseOpen(true);

        StopAllCoroutines();
        StartCoroutine(OpenPanelDelayedCoroutine(AppScene.WANDS));
    }

    public void OpenSpellsFromChars()
    {
        DoorsMenu.Instance.CloseOpen(true);

        StopAllCoroutines();
        StartCoroutine(OpenPanelDelayedCoroutine(AppScene.SPELLS));
    }

    public void OpenQuizPanel()
    {
        
        SetScene(AppScene.QUIZ);
    }

    public void OpenMenuPanels()
    {
        // Closes the doors with the arguments true and 60. After ClosingTime, the coroutine
        // re-reads the special offer, opens HEROES and opens the doors again. Unlike the other
        // switches, it does not stop earlier coroutines.
        DoorsMenu.Instance.Close(true, 60);
        StartCoroutine(OpenMenuPanelsCoroutine());
    }

    IEnumerator OpenMenuPanelsCoroutine()
    {
        yield return new WaitForSeconds(DoorsMenu.Instance.ClosingTime);

        _inAppAction = ManagerGame.Instance.GetSpecificSpecialOffer();
        if (_inAppAction != null)
        {
            GO_SpecialOffer.SetActive(true);
        }

        SetScene(AppScene.HEROES);
        DoorsMenu.Instance.Open();
    }

    #region BUTTON TRIGGER

    public void Trigger_ButtonClick_OpenSpecialOfferPanel()
    {
        // Without a network, the NoConnection status is shown and the offer panel stays closed,
        // since that panel downloads its banner when enabled.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open(PanelInAppPurchaseStatus.EState.NoConnection);
            return;
        }

        panelSpecialOffer.gameObject.SetActive(true);
        // Once the panel opens, the notification badge on the offer button is set to 0; it is
        // found even when inactive.
        GO_SpecialOffer.GetComponentInChildren<NotificationItem>(true).SetValue(0);
    }

    public void Trigger_ButtonClick_SuggestIdea()
    {
        panelSuggestIdea.gameObject.SetActive(true);
    }

    #endregion

    public SceneBase GetSceneByID(AppScene sceneID)
    {
        // Returns the first scene whose sceneID matches, or null when none does, in which case
        // SetScene skips Activate.
        for (int i = 0; i < arrayScenes.Count; i++)
        {
            if (arrayScenes[i].sceneID == sceneID)
            {
                return arrayScenes[i];
            }
        }

        return null;
    }




    public void HideAllScenes()
    {
        // Every listed scene is hidden, whichever one was current, and currentScene itself is left
        // unchanged.
        for (int i = 0; i < arrayScenes.Count; i++)
        {
            arrayScenes[i].Hide();
        }

        panelUpper.SetActive(false);
        panelTabs.SetActive(false);
    }

}
