/*
 * Drives the look of an upgrade button. SetState switches the content group straight to hidden,
 * dimmed and locked, or full and clickable. AnimateState reaches the same three states with
 * DOTween fades. SetPriceWithType shows one price with its currency icon. AnimateLevelUp shows a
 * level-up particle object for 0.6 seconds, keeping one hide coroutine so that repeated calls
 * restart the timer rather than stack.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ButtonUpgrade : MonoBehaviour {

    public CanvasGroup CG_Content;
    public Text TX_Price;

    public GameObject GO_ParticleLevelUp;
    public GameObject GO_IconCoin;
    public GameObject GO_IconCrystal;

    /// <summary>
    /// Holds the pending hide timer so a new level-up can cancel it; without this, an older timer
    /// could switch off the particles of a newer burst early.
    /// </summary>
    private Coroutine _coroutine;

    public void AnimateLevelUp()
    {
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
        }

        // Switching off before on re-enables the object even when it is already active, so a
        // second level-up within 0.6 seconds starts the effect afresh.
        GO_ParticleLevelUp.SetActive(false);
        GO_ParticleLevelUp.SetActive(true);

        _coroutine = StartCoroutine(DelayHideParticle());
    }

    private IEnumerator DelayHideParticle()
    {
        yield return new WaitForSeconds(0.6f);

        GO_ParticleLevelUp.SetActive(false);
    }

    // button states
    // -1 = not visible
    // 0 = not available yet
    // 1 = availabe
    public void SetState(int buttonState)
    {
        // not initialized yet
        if (buttonState == -1)
        {
            gameObject.SetActive(false);
        }
        // not available yet
        else if (buttonState == 0)
        {
            gameObject.SetActive(true);
            // make not interactable
            CG_Content.interactable = false;
            CG_Content.blocksRaycasts = false;
            // Values other than -1, 0 and 1 match no branch and leave the button unchanged.
            CG_Content.alpha = 0.5f;
        }
        // available to buy
        else if (buttonState == 1)
        {
            gameObject.SetActive(true);
            // make interactable
            CG_Content.interactable = true;
            CG_Content.blocksRaycasts = true;
            CG_Content.alpha = 1;
        }
    }

    // animate state
    // -1 = not visible
    // 0 = not available yet
    // 1 = availabe
    public void AnimateState(int buttonState)
    {
        // not initialized yet
        if (buttonState == -1)
        {
            // Kills any running fade first, so an earlier fade toward 0.5 or 1 cannot keep running
            // against this fade-out.
            CG_Content.DOKill();

            // The duration scales with the current alpha to keep the fade rate constant: from 1 it
            // takes 0.2 seconds, from 0.5 it takes 0.1, and from 0 it ends at once.
            float time = CG_Content.alpha * 0.2f;
            // make not interactable
            CG_Content.interactable = false;
            CG_Content.blocksRaycasts = false;
            CG_Content.DOFade(0, time).OnComplete(()=>
            {
                gameObject.SetActive(false);
            });
        }
        // not available yet
        else if (buttonState == 0)
        {
            // Activated before fading because a -1 state may have turned the object off; alpha is
            // not reset, so the fade starts from its current value.
            gameObject.SetActive(true);
            CG_Content.DOKill();

            // fade to not interactable value
            CG_Content.DOFade(0.5f, 0.1f);
            CG_Content.interactable = false;
            CG_Content.blocksRaycasts = false;
        }
        // available to buy
        else if (buttonState == 1)
        {
            gameObject.SetActive(true);
            CG_Content.DOKill();

            // fade to interactable value
            CG_Content.DOFade(1, 0.2f);
            CG_Content.interactable = true;
            CG_Content.blocksRaycasts = true;
        }
    }

    public void SetPriceWithType(int priceCoins, int priceCrystals, int buyWith)
    {
        // Any buyWith other than 1 shows the crystal price.
        if (buyWith == 1)
        {
            GO_IconCoin.SetActive(true);
            GO_IconCrystal.SetActive(false);
            TX_Price.text = priceCoins.ToString();
        }
        else
        {
            GO_IconCoin.SetActive(false);
            GO_IconCrystal.SetActive(true);
            TX_Price.text = priceCrystals.ToString();
        }
    }
}
