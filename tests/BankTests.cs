/*
 * Drives the bank tab, the ad banner, store packs and the weekend offer through GameTests.Do, then
 * checks currencies, the purchase status panel and the ad and store lines written to the console.
 * Store purchases fail unless UnityPurchasing.AnswerPaid is set, so tests that need a success set
 * it and reset it in a finally block. Lost network is simulated with EngineHost.SetReachability
 * around a single click.
 */
using System;
using System.IO;
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The banner, the BANK screen and the weekend offer, through the player loop.</summary>
public class BankTests
{
    /// <summary>Runs player-loop commands and returns what the stand-ins printed meanwhile.</summary>
    static string Printed(params string[] commands)
    {
        // Console.Out is process-wide, so the original writer is put back in finally; otherwise a
        // failing command would leave later output going into this buffer.
        TextWriter original = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { foreach (string command in commands) GameTests.Do(command); }
        finally { Console.SetOut(original); }
        return output.ToString();
    }

    static DataPlayer ToBank()
    {
        DataPlayer player = MenuTests.ToHeroes();
        GameTests.Do("click Tab_BANK");
        GameTests.Do("wait 2");
        return player;
    }

    static PanelInAppPurchaseStatus Status { get { return CanvasPanels.Instance.Panel_InAppPurchaseStatus; } }

    [Fact]
    public void BannerShowsInTheGameNotInTheMenuAndNeverAgainOnceAdsAreRemoved()
    {
        ToBank();
        Assert.Contains("Appodeal: show BANNER_BOTTOM", Printed("click Tab_HEROES", "wait 2", "click GO_Play", "wait 2"));
        // Leaves the run through the doors transition; the three-second wait covers it before the
        // bank tab, where the banner is hidden again.
        DoorsGlobal.Instance.CloseDoorsLoadMenu();
        Assert.Contains("Appodeal: hide BANNER_BOTTOM", Printed("wait 3", "click Tab_BANK", "wait 2"));

        // Only this click is paid; the finally block restores the unpaid default even when the
        // assert throws.
        UnityPurchasing.AnswerPaid = true;
        try { Assert.Contains("Appodeal: hide BANNER_BOTTOM", Printed("click Button_RemoveAds")); }
        finally { UnityPurchasing.AnswerPaid = false; }
        Assert.Equal("PURCHASE SUCCESSFUL!", Status.Text_Status.text);
        Assert.DoesNotContain("show BANNER", Printed("click Tab_HEROES", "wait 2", "click GO_Play", "wait 2"));
    }

    [Fact]
    public void GemsBuyCoinsOnlyWhenThereAreEnoughAndTheStatusClosesItself()
    {
        DataPlayer player = ToBank();
        // A fresh player holds 150 coins and no crystals, so COINS1 is refused with the alert and
        // the status panel stays closed.
        GameTests.Do("click ShopItemCoins_COINS1");
        Assert.Equal("NOT ENOUGH CRYSTALS!", PanelTab.Instance.transform.Find("GO_NotEnoughCurrency/Text").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(150, player.Coins);
        Assert.False(Status.gameObject.activeSelf);

        player.AddCrystals(30);
        // Clearing under the list's lock leaves only this purchase's resource events for the
        // comparison below.
        lock (GameAnalytics.Events) GameAnalytics.Events.Clear();
        GameTests.Do("click ShopItemCoins_COINS1");
        // Worked numbers: 30 crystals less the item's 20 leaves 10, and its 500 coins on top of
        // 150 give 650; the sink is logged before the source.
        Assert.Equal(650, player.Coins);
        Assert.Equal(10, player.Crystals);
        Assert.Equal("PURCHASE SUCCESSFUL!", Status.Text_Status.text);
        Assert.Equal(new[] { "resource Sink Crystals 20 CoinShop COINS1", "resource Source Coins 500 CoinShop COINS1" }, GameAnalytics.Events.Where(e => e.StartsWith("resource")));
        GameTests.Do("wait 2");
        Assert.False(Status.gameObject.activeSelf);
    }

    [Fact]
    public void PacksShowProcessingThenFailedOrNoConnectionAndChangeNothing()
    {
        string seen = null;
        // The handler, passed as ToHeroes's setup, records the status text when the failure
        // callback fires, so PROCESSING must have been shown before PURCHASE FAILED.
        DataPlayer player = MenuTests.ToHeroes(1, () => ManagerPurchase.Instance.CallBack_OnPurchaseFailed += (p, reason) => seen = Status.Text_Status.text);
        GameTests.Do("click Tab_BANK");
        GameTests.Do("wait 2");
        Assert.Contains("Store: purchase com.prilaria.elfinsmh2x.gem_pack3 unpaid", Printed("click ShopItemInAppProduct_ITEM_GEMS3"));
        Assert.Equal("PROCESSING...", seen);
        Assert.Equal("PURCHASE FAILED", Status.Text_Status.text);
        GameTests.Do("click Button_RemoveAds");
        Assert.Equal("PURCHASE FAILED", Status.Text_Status.text);
        // Reachability is cut only for this one click and restored at once, so the refusal comes
        // from a check made on the press.
        EngineHost.SetReachability(NetworkReachability.NotReachable);
        GameTests.Do("click ShopItemInAppProduct_ITEM_GEMS1");
        EngineHost.SetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
        Assert.Equal("NO INTERNET CONNECTION", Status.Text_Status.text);
        // No failed or refused purchase touched the 150 coins, the zero crystals or the ads flag.
        Assert.Equal(150, player.Coins);
        Assert.Equal(0, player.Crystals);
        Assert.True(ManagerAds.Instance.adsOn);
    }

    [Fact]
    public void OfferButtonShowsOnWeekendsOpensItsPanelOnlineWithTheBannerAndHidesOnTheBank()
    {
        StudioServer.Start();
        MenuTests.ToHeroes();
        GameObject button = PanelsManager.Instance.transform.Find("GO_SpecialOffer").gameObject;
        PanelSpecialOffer offer = UnityEngine.Object.FindObjectOfType<PanelSpecialOffer>(true);
        DayOfWeek day = DateTime.Now.DayOfWeek;
        Assert.Equal(day == DayOfWeek.Saturday || day == DayOfWeek.Sunday, button.activeSelf);

        EngineHost.SetReachability(NetworkReachability.NotReachable);
        PanelsManager.Instance.Trigger_ButtonClick_OpenSpecialOfferPanel();
        EngineHost.SetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
        Assert.Equal("NO INTERNET CONNECTION", Status.Text_Status.text);
        Assert.False(offer.gameObject.activeSelf);
        // The offer itself exists only on a Saturday or a Sunday (the game reads the device's date).
        if (!button.activeSelf) return;

        GameTests.Do("click GO_SpecialOffer");
        GameTests.Do("wait 0.5");
        Assert.True(offer.Button_Buy.activeSelf);
        // The text after the stored offer id's last underscore must equal the name of the
        // background texture the panel shows.
        string id = PlayerPrefs.GetString("SpecialOfferID");
        Assert.Equal(id.Substring(id.LastIndexOf('_') + 1), offer.transform.Find("Image_Background").GetComponent<UnityEngine.UI.Image>().sprite.texture.name);
        Assert.False(button.transform.Find("notificationItem").gameObject.activeSelf);
        GameTests.Do("click Button_BuyOffer");
        Assert.Equal("PURCHASE FAILED", Status.Text_Status.text);
        GameTests.Do("click Button_CloseOffer");
        GameTests.Do("wait 0.5");
        Assert.False(offer.gameObject.activeSelf);
        GameTests.Do("click Tab_BANK");
        GameTests.Do("wait 2");
        Assert.False(button.activeSelf);
    }
}
