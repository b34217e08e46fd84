/*
 * Singleton UI panel that slides a gift-chest button in and out and mirrors the gift state held by
 * ManagerAds. Awake keeps the first instance across scene loads and starts it hidden. One second
 * after Start, Init subscribes UpdateState to ManagerAds' update callback. Activate, Open and
 * Close move GO_Container between x 0 and _outX on the row picked by SetPlaceY, and Close also
 * cancels a pending delayed open. A click either grants a free chest or requests a video ad, then
 * hides the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

//==============================================================================
public class ButtonAds : MonoBehaviour
{
    public Canvas SceneCanvas;

    public GameObject BackPassive;  //  фон для пассивного состояния
    public GameObject BackActive;   //  фон для активного состояния

    public Text Text_Time;

    public GameObject GO_Open;

    public GameObject GO_NotAvailable;


    public GameObject IconAds;

    public GameObject Go_Shadow;

    public RectTransform GO_ItemChest;
    public Image ImageChest;

    public Animator ItemChestAnimator;

    public RectTransform GO_Container;

    /// <summary>
    /// Handle of the DelayOpen started by Activate; Close stops and clears it, so a hidden panel
    /// cannot slide back in after the delay.
    /// </summary>
    private Coroutine _coroutineDelayStart;

    public RectTransform Place_Top;
    public RectTransform Place_Bottom;


    public ButtonScale Button_Scale;

    /// <summary>
    /// Open and Close each return early when this already holds the value they would set, so it
    /// must stay in step with the container's visibility.
    /// </summary>
    [HideInInspector]
    public bool opened;

    /// <summary>
    /// UpdateState compares against giftState to skip rebuilding visuals. Trigger_ButtonClick
    /// branches on giftType, which is only refreshed while the state is OPENED.
    /// </summary>
    public GIFT_TYPE giftType;
    public GIFT_STATE giftState;

    /// <summary>
    /// Last chest whose sprite was loaded. If it already equals ManagerAds.winChestID on the first
    /// update, no sprite is loaded and the Image keeps its scene sprite.
    /// </summary>
    public Chests winChestID;

    /// <summary>
    /// Set by the first instance to wake; later copies destroy themselves in Awake.
    /// </summary>
    private static ButtonAds _instance = null;

    public static ButtonAds Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Hidden x of the container (set to -250 in Awake; the shown x is 0). _placeY stays 0 until
    /// SetPlaceY is called.
    /// </summary>
    private float _outX;
    private float _placeY;

    //--------------------------------------------------------------------------
    private void Awake()
    {
        // A second copy, for example from reloading the scene that holds this object, removes its
        // GameObject and stops here, so it never replaces the instance.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }

        _instance = this;

        // The panel survives scene changes, which is why OnSceneLoaded rebinds the canvas camera.
        DontDestroyOnLoad(gameObject);

        _outX = -250f;
        // Marking it open first lets Close pass its early-return check, so at startup the
        // container is moved to x -250 and deactivated.
        opened = true;


        Close(false);
    }

    //--------------------------------------------------------------------------
    void Start()
    {
        // Each later scene load points the canvas at that scene's main camera.
        SceneManager.sceneLoaded += OnSceneLoaded;


        StartCoroutine(DelayInit());
    }

    //--------------------------------------------------------------------------
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        SceneCanvas.worldCamera = Camera.main;
    }

    //--------------------------------------------------------------------------
    IEnumerator DelayInit()
    {


        // Init dereferences ManagerAds.Instance, so no subscription or first UpdateState happens
        // until this wait ends.
        yield return new WaitForSeconds(1f);

        Init();
    }

    //--------------------------------------------------------------------------
    public void Init()
    {
        // Each call adds another anonymous handler, which cannot be removed, so a second Init
        // makes UpdateState run twice per callback.
        ManagerAds.Instance.CallBackUpdateState += () => { UpdateState(); };
        // Applies the current state at once instead of waiting for the first callback.
        UpdateState();
    }

    public void SetPlaceY(bool top)
    {
        // Copies y and anchors from the chosen marker without moving the container; the new y is
        // used from the next Open or Close.
        if (top)
        {
            _placeY = Place_Top.anchoredPosition.y;
            GO_Container.anchorMin = Place_Top.anchorMin;
            GO_Container.anchorMax = Place_Top.anchorMax;
        }
        else
        {
            _placeY = Place_Bottom.anchoredPosition.y;
            GO_Container.anchorMin = Place_Bottom.anchorMin;
            GO_Container.anchorMax = Place_Bottom.anchorMax;
        }
    }

    //--------------------------------------------------------------------------
    public void Activate(float delay = 0f, bool animate = true)
    {
        // Hides at once and cancels any earlier pending open, so only one DelayOpen is queued. For
        // example, Activate(0.5f) on a shown panel snaps it away, then after half a second slides
        // it in over 0.4 s.
        Close(false);

        _coroutineDelayStart = StartCoroutine(DelayOpen(animate, delay));
    }

    //--------------------------------------------------------------------------
    IEnumerator DelayOpen(bool animate, float delay)
    {
        yield return new WaitForSeconds(delay);
        Open(animate);
    }

    //--------------------------------------------------------------------------
    public void Open(bool anim)
    {

        // Already shown or sliding in: no sound and no restart of the tween.
        if (opened)
            return;

        else
        {

            // Stops a running close tween, so its OnComplete cannot deactivate the container after
            // this open.
            GO_Container.DOKill();
            ManagerSounds.PlayEffect("fx_slidein");

            opened = true;

            GO_Container.gameObject.SetActive(true);

            if (anim == false)
            {
                GO_Container.anchoredPosition = new Vector2(0, _placeY);

                return;
            }

            // Starts 250 units left of the rest position and slides to x 0 in 0.4 s.
            GO_Container.anchoredPosition = new Vector2(_outX, _placeY);
            GO_Container.DOAnchorPos(new Vector2(0, _placeY), 0.4f);

        }

    }

    //-----------------------------------
    public void Close(bool anim = false)
    {

        // Tween and pending-open cancellation come before the opened check, so they also apply
        // when the panel is already closed.
        GO_Container.DOKill();

        if(_coroutineDelayStart!=null)
        {
            StopCoroutine(_coroutineDelayStart);
            _coroutineDelayStart = null;
        }

        if (opened == false)
            return;

        opened = false;

        if (anim == false)
        {
            GO_Container.anchoredPosition = new Vector2(_outX, _placeY);
            GO_Container.gameObject.SetActive(false);
            return;
        }

        // Snaps to the rest position, slides to x -250 in 0.2 s, and deactivates only when the
        // tween completes. An Open in between kills the tween, so the container stays active.
        GO_Container.anchoredPosition = new Vector2(0, _placeY);
        GO_Container.DOAnchorPos(new Vector2(_outX, _placeY), 0.2f).OnComplete(() =>
        {
            GO_Container.gameObject.SetActive(false);
        });
    }

    

    //--------------------------------------------------------------------------
    private void SetChest()
    {
        // Skips the sprite lookup when the chest has not changed.
        if (winChestID == ManagerAds.winChestID)
        {
            return;
        }
        else
        {
            winChestID = ManagerAds.winChestID;

            // The sprite name comes from the chest's index; for example, index 3 gives "chest_3".
            ImageChest.sprite = ManagerResources.Instance.GetSprite_Chest("chest_" + ManagerGame.Instance.ChestIDToIndex(winChestID) );
        }

    }


    //--------------------------------------------------------------------------
    private void UpdateState()
    {
        // The chest sprite is refreshed on every callback, before any state check.
        SetChest();

        if (ManagerAds.giftState == GIFT_STATE.COUNT_DOWN)
        {
            // Visuals are rebuilt only on entering a state, so repeated callbacks in the same
            // state change nothing here.
            if (giftState != ManagerAds.giftState)
            {
                giftState = ManagerAds.giftState;

                // Countdown look: passive background, timer shown, button input off, chest at (61,
                // 36) with scale 0.8 and the Idle animation.
                ImageChest.gameObject.SetActive(true);
                GO_NotAvailable.SetActive(false);

                BackPassive.SetActive(true);
                BackActive.SetActive(false);

                Text_Time.gameObject.SetActive(true);

                Button_Scale.Enable(false);

                GO_Open.SetActive(false);
                IconAds.SetActive(false);

                Go_Shadow.SetActive(false);


                GO_ItemChest.anchoredPosition = new Vector2(61, 36);
                GO_ItemChest.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
				ItemChestAnimator.SetTrigger("Idle");
            }

        }
        else if (ManagerAds.giftState == GIFT_STATE.OPENED)
        {
            // Position and scale are reset on every OPENED callback, not only on entry.
            GO_ItemChest.anchoredPosition = new Vector2(88, 57);
            GO_ItemChest.transform.localScale = new Vector3(1f, 1f, 1f);



            if (giftState != ManagerAds.giftState)
            {
                giftState = ManagerAds.giftState;

                ImageChest.gameObject.SetActive(true);
                GO_NotAvailable.SetActive(false);

                BackPassive.SetActive(false);
                BackActive.SetActive(true);

                Text_Time.gameObject.SetActive(false);

                Button_Scale.Enable(true);

                ItemChestAnimator.SetTrigger("Action");
            }

            // The gift type is re-read on each callback. FREE shows the open label and VIDEO shows
            // the ad icon; any other type leaves giftType and both objects unchanged.
            if (ManagerAds.giftType == GIFT_TYPE.FREE)
            {
                giftType = ManagerAds.giftType;
                GO_Open.SetActive(true);
                IconAds.SetActive(false);

                Go_Shadow.SetActive(true);
            }
            else if (ManagerAds.giftType == GIFT_TYPE.VIDEO)
            {
                giftType = ManagerAds.giftType;
                GO_Open.SetActive(false);
                IconAds.SetActive(true);

                Go_Shadow.SetActive(true);
            }

        }
        else if (ManagerAds.giftState == GIFT_STATE.NOT_AVAILABLE)
        {
            if (giftState != ManagerAds.giftState)
            {
                giftState = ManagerAds.giftState;

                // The not-available look hides the chest image and disables input. States other
                // than these three leave everything unchanged.
                ImageChest.gameObject.SetActive(false);
                GO_NotAvailable.SetActive(true);

                BackPassive.SetActive(true);
                BackActive.SetActive(false);

                Text_Time.gameObject.SetActive(false);

                Button_Scale.Enable(false);
                Debug.Log("8888888888888");

                GO_Open.SetActive(false);
                IconAds.SetActive(false);

                Go_Shadow.SetActive(false);

            }

            
        }

    }

    //--------------------------------------------------------------------------
    void Update()
    {
        // Copied every frame, even while the panel is hidden or not counting down.
        Text_Time.text = ManagerAds.AdsText;
    }

    //--------------------------------------------------------------------------
    public void Trigger_ButtonClick()
    {
        // Uses the cached giftType, so the branch follows the last OPENED update rather than
        // ManagerAds' current type.
        if (giftType == GIFT_TYPE.FREE)
        {
            // Opens through PanelsManager when it exists, otherwise through the CanvasPanels chest
            // panel. In both paths the chest is added first, since the next call reads the
            // player's last chest.
            if(PanelsManager.Instance!=null)
            {
                ManagerGame.Instance.Player.AddChestForAds(ManagerAds.winChestID);
                PanelsManager.Instance.OpenLastChest();
            }
            else
            {
                ManagerGame.Instance.Player.AddChestForAds(ManagerAds.winChestID);

                CanvasPanels.Instance.Panel_OpenChest.Activate( ManagerGame.Instance.Player.GetLastChest() );
            }

            ManagerAds.Instance.CreateFirstGift();
        }
        else
        {
            // Both failure checks show an alert and return early, leaving the panel open and
            // playing no click sound.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                ManagerPlugin.Alert("Please connect to the internet");

                return;
            }

            if (ManagerAds.VideoAdAvailable == false)
            {                
                ManagerPlugin.Alert("No Ad To Show");

                return;
            }

            DoorsMenu.Instance.Close(true, 62);

            // The ad is requested one second after the doors start closing.
            ManagerTime.Instance.Delay(1f, () =>
            {
                ManagerAds.Instance.ShowVideoAd();

            });

        }

        // Reached after a free chest or a started video request; hides without animation.
        Close(false);


        ManagerSounds.PlayEffect("fx_buttonclick");
    }


}
