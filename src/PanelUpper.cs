/*
 * Keeps the top bar's player level, coin and crystal labels in step with Shop events. Start fills
 * the labels from the player and subscribes five handlers, which OnDestroy removes; the not-enough
 * handlers play an Alert animation on the matching currency label.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelUpper : MonoBehaviour
{
    [SerializeField]
    private Text Text_PlayerLevel;
    [SerializeField]
    private Text Text_CoinsValue;
    [SerializeField]
    private Text Text_CrystalsValue;

    private void Start()
    {
        Shop.OnPlayerLevelChanged += OnPlayerLevelChanged;

        Shop.OnCoinsValueChanged += OnCoinsValueChanged;
        Shop.OnCrystalsValueChanged += OnCrystalsValueChanged;

        Shop.OnProductPurchaseNotEnoughCoins += OnProductPurchaseNotEnoughCoins;
        Shop.OnProductPurchaseNotEnoughCrystals += OnProductPurchaseNotEnoughCrystals;

        // Labels are filled once from current values because the events only report later changes.
        Text_PlayerLevel.text = ManagerGame.Instance.Player.Level.ToString();
        Text_CrystalsValue.text = ManagerGame.Instance.Player.Crystals.ToString();
        Text_CoinsValue.text = ManagerGame.Instance.Player.Coins.ToString();
    }

    private void OnDestroy()
    {
        Shop.OnPlayerLevelChanged -= OnPlayerLevelChanged;

        Shop.OnCoinsValueChanged -= OnCoinsValueChanged;
        Shop.OnCrystalsValueChanged -= OnCrystalsValueChanged;

        Shop.OnProductPurchaseNotEnoughCoins -= OnProductPurchaseNotEnoughCoins;
        Shop.OnProductPurchaseNotEnoughCrystals -= OnProductPurchaseNotEnoughCrystals;
    }

    #region Events
    void OnPlayerLevelChanged(int level)
    {
        Text_PlayerLevel.text = level.ToString();
    }

    void OnCoinsValueChanged(int count)
    {
        Text_CoinsValue.text = count.ToString();
    }

    void OnCrystalsValueChanged(int count)
    {
        Text_CrystalsValue.text = count.ToString();
    }

    void OnProductPurchaseNotEnoughCoins()
    {
        // Needs an Animator with an Alert trigger on the coin label; PanelSpellStats raises this
        // event when a coin upgrade fails for lack of money.
        Text_CoinsValue.GetComponent<Animator>().SetTrigger("Alert");
    }

    void OnProductPurchaseNotEnoughCrystals()
    {
        Text_CrystalsValue.GetComponent<Animator>().SetTrigger("Alert");
    }
    #endregion

    #region Debug Triggers
    public void Trigger_ClearGame()
    {
    }

    public void Trigger_ClearTaks()
    {
    }
    #endregion
}
