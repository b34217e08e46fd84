/*
 * Shows the current special offer. Each time the panel is enabled, it hides the buy button, spins
 * a loader, asks ManagerGame for the offer and downloads a banner picture whose name comes from
 * the product. The buy button appears only after the banner loads; a failed download leaves just
 * the price text. Purchase results arrive through ManagerPurchase callbacks hooked while the panel
 * is enabled. A success for the offered product closes the panel through its animator.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelSpecialOffer : MonoBehaviour
{
    [SerializeField] private Animator animatorSpecialOffer;
    [SerializeField] private Image Image_Background;
    [SerializeField] private Text Text_Price;
    [SerializeField] private Transform Loader;


    public GameObject Button_Buy;

    /// <summary>
    /// _inAppAction is the offer on show. _banner keeps the sprite made from the last download so
    /// that it and its texture can be destroyed when a new one replaces it.
    /// </summary>
    DataInAppAction _inAppAction;
    string _imageURL;
    Sprite _banner;

	void Start ()
	{
	}

    private void OnEnable()
    {
        ManagerPurchase.Instance.CallBack_ProductPurchased += CallBack_ProductPurchased;
        ManagerPurchase.Instance.CallBack_OnPurchaseFailed += CallBack_OnPurchaseFailed;

        Button_Buy.SetActive(false);
        // The background stays fully transparent until a banner arrives, so no blank or old image
        // shows while loading.
        Image_Background.color = new Color(0, 0, 0, 0);
        Loader.gameObject.SetActive(true);
        Loader.DOKill();
        // Rotates to 35 degrees over 0.2 s and back, looping until DOKill. The DOKill just before
        // stops any loop left over from an earlier enable.
        Loader.DORotate(Vector3.forward * 35, 0.2f).SetLoops(-1, LoopType.Yoyo);

        _inAppAction = ManagerGame.Instance.GetSpecificSpecialOffer();
        ManagerAnalytics.Analytics_NewDesignEvent("SpecialOffer:Loaded:" + _inAppAction.product);
        Init(_inAppAction);
    }

    private void OnDisable()
    {        
        Loader.gameObject.SetActive(false);
        Loader.DOKill();
        
        ManagerPurchase.Instance.CallBack_ProductPurchased -= CallBack_ProductPurchased;
        ManagerPurchase.Instance.CallBack_OnPurchaseFailed -= CallBack_OnPurchaseFailed;
    }



    public void Trigger_ButtonClick_Close()
    {
        animatorSpecialOffer.SetTrigger("ScaleOut");
    }
    
    /// <summary>
    /// Only the product this panel offers counts; other purchases are ignored here.
    /// </summary>
    void CallBack_ProductPurchased(InAppProduct inAppProduct)
    {
        if (_inAppAction.product == inAppProduct)
        {
            ManagerAnalytics.Analytics_NewDesignEvent("SpecialOffer:Purchased:" + _inAppAction.product);
            Trigger_ButtonClick_Close();
            CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open(PanelInAppPurchaseStatus.EState.Successful);
        }
    }

    /// <summary>
    /// Unlike the success handler, this one opens a status for a failure of any product.
    /// </summary>
    void CallBack_OnPurchaseFailed(InAppProduct inAppProduct, string reason)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open(PanelInAppPurchaseStatus.EState.NoConnection);
        }
        else
        {
            CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open(PanelInAppPurchaseStatus.EState.Failed);
        }
    }


    IEnumerator LoadBackgroundImageCoroutine()
    {
        Texture2D tex;
        WWW www = new WWW(_imageURL);

        yield return www;

        // A failed load shows neither a banner nor the buy button; the loader stops.
        if (!string.IsNullOrEmpty(www.error))
        {
            www.Dispose();
            Loader.gameObject.SetActive(false);
            Loader.DOKill();
            yield break;
        }
        tex = www.texture;
        www.Dispose();

        // The banner loaded before is released with its texture.
        if (_banner != null)
        {
            // Both the texture and the sprite are destroyed, because destroying a sprite alone
            // leaves its texture in memory.
            Destroy(_banner.texture);
            Destroy(_banner);
        }
        // The sprite covers the whole texture, with its pivot at the centre.
        Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        _banner = sprite;
        Image_Background.sprite = sprite;
        Image_Background.color = Color.white;

        Button_Buy.SetActive(true);
        Loader.gameObject.SetActive(false);
        Loader.DOKill();
    }

    public void Init(DataInAppAction inAppAction)
    {
        _inAppAction = inAppAction;
        // The banner name is the last underscore-separated part of the product's enum name. For
        // example, PACK_REMOVEADS would give REMOVEADS, and a name with no underscore is used
        // whole.
        var nameParts = inAppAction.product.ToString().Split('_');
        _imageURL = "https://www.studio.example/static/banners/" + nameParts[nameParts.Length - 1] + ".png";

        Text_Price.text = _inAppAction.LocalizedPrice;
        // The coroutine runs on PanelsManager rather than this panel, so disabling the panel does
        // not stop a download in progress.
        PanelsManager.Instance.StartCoroutine(LoadBackgroundImageCoroutine());
    }

    public void Trigger_ButtonClick_BuySpecialOffer()
    {
        // Uses the same Processing status as the shop, and the outcome comes back through the
        // hooked callbacks.
        CanvasPanels.Instance.Panel_InAppPurchaseStatus.Open(PanelInAppPurchaseStatus.EState.Processing);
        ManagerPurchase.BuyProduct(_inAppAction.product);
    }
}
