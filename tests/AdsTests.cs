/*
 * Exercises the ad gift button, in-app purchases, analytics and the studio server through the
 * simulated engine. Each test starts a fresh player in the menu with Start, drives time with
 * EngineHost.Run and clicks through PlayerLoop, then checks saved prefs, manager statics and what
 * the fakes recorded. Fakes are switched by static flags such as Appodeal.NoFill and
 * UnityPurchasing.AnswerPaid, and each test sets them back in a finally block so later tests see
 * the defaults. Console captures what the game writes to standard output so its alerts can be
 * read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AppodealAds.Unity.Api;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class AdsTests
{
    /// <summary>
    /// Sends a click command to the named object and throws away the command's text reply.
    /// </summary>
    static void Click(string name) { PlayerLoop.Execute(new[] { "click", name }, TextWriter.Null); }

    /// <summary>
    /// Chests the player holds, read from the saved prefs; PlayerPrefs gives 0 while the key is
    /// missing.
    /// </summary>
    static int HeldChests { get { return PlayerPrefs.GetInt("WonChests"); } }

    /// <summary>A new player in the menu, with the gift button set up (it waits a second).</summary>
    static void Start()
    {
        GameRun.NewPlayer();
        GameRun.Launch();
        // Runs half a second past the one-second wait so the button's state is settled before any
        // assertion.
        EngineHost.Run(1.5f);
    }

    /// <summary>
    /// Redirects Console.Out while action runs and returns all it wrote. The finally block puts the
    /// previous writer back even when action throws, so a failing assertion cannot leave later
    /// tests writing into this buffer.
    /// </summary>
    static string Console(Action action)
    {
        TextWriter original = System.Console.Out;
        StringWriter output = new StringWriter();
        System.Console.SetOut(output);
        try { action(); } finally { System.Console.SetOut(original); }
        return output.ToString();
    }

    [Fact]
    public void FreeGiftGivesTheChestShownAndStartsTheCountdown()
    {
        Start();
        // A chest the draw for ads never gives, so a new draw cannot pass for the one shown.
        PlayerPrefs.SetString("WinChestID", Chests.characters1.ToString());
        // The relaunch makes the menu read the chest id stored just above, so the chest shown
        // comes from prefs and not from a new draw.
        GameRun.Launch();
        EngineHost.Run(1.5f);
        Chests shown = ManagerAds.winChestID;
        // Sprite names are chest_ plus the chest's index, so this ties the image to the stored
        // chest.
        Assert.Equal("chest_" + ManagerGame.Instance.ChestIDToIndex(shown), ButtonAds.Instance.ImageChest.sprite.name);
        Assert.True(ButtonAds.Instance.GO_Open.activeSelf);

        // Button_Scale is the gift button; one click while it is open claims the shown chest.
        Click("Button_Scale");
        EngineHost.Run(1f);
        Assert.Equal(shown, ManagerGame.Instance.Player.GetLastChest().ChestID);
        Assert.Equal(1, HeldChests);
        Assert.True(CanvasPanels.Instance.Panel_OpenChest.gameObject.activeSelf);
        Assert.Equal(GIFT_STATE.COUNT_DOWN, ManagerAds.giftState);
        // The countdown text is hh:mm:ss. After the one second run it reads 00:04:59, just under
        // five minutes, so it starts with 00:04:5.
        Assert.StartsWith("00:04:5", ManagerAds.AdsText);
    }

    [Fact]
    public void VideoGiftAlertsWithNoNetworkOrVideoElseComesOnceTheAdIsClosedAndTheAppResumed()
    {
        Start();
        Click("Button_Scale");
        // Runs out the first countdown (just under five minutes in the test above) with a second
        // to spare, so the gift now waits for a video.
        EngineHost.Run(301f);
        Assert.Equal(GIFT_STATE.OPENED, ManagerAds.giftState);
        Assert.True(ButtonAds.Instance.IconAds.activeSelf);
        Chests shown = ManagerAds.winChestID;
        // With no network, the click should only raise an alert and give nothing.
        EngineHost.SetReachability(NetworkReachability.NotReachable);
        Assert.Contains("Alert: Please connect to the internet", Console(() => Click("Button_Scale")));
        EngineHost.SetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
        // NoFill makes the ad fake report no video. The finally block clears it so a failed
        // assertion cannot leak it into other tests.
        Appodeal.NoFill = true;
        try { Assert.Contains("Alert: No Ad To Show", Console(() => Click("Button_Scale"))); }
        finally { Appodeal.NoFill = false; }
        EngineHost.Run(2f);
        // Neither refused click gave a chest, so the count is still the one from the free gift.
        Assert.Equal(1, HeldChests);
        List<string> heard = new List<string>();
        // Collects the ad callback strings in the order they arrive.
        ManagerAds.Instance.callBackAds += heard.Add;

        Click("Button_Scale");
        EngineHost.Run(2f);
        // The fake ad must report shown and then finished within two seconds, and the chest must
        // be granted only after that.
        Assert.Equal(new[] { "Video-Shown", "VideoFinished" }, heard);
        Assert.Equal(2, HeldChests);
        Assert.Equal(shown, ManagerGame.Instance.Player.GetLastChest().ChestID);
        // Sound is expected back at full volume once the ad is over.
        Assert.Equal(1f, AudioListener.volume);
        // The interval index moved from 0 to 1 with the video claim; the 3 s window below allows
        // for the two seconds run since then.
        Assert.Equal(1, PlayerPrefs.GetInt("IndexTime"));
        // The next interval counts down from its full length.
        Assert.InRange(ManagerAds.Instance._timeValue, ManagerGame.Instance.arrayAdTimes[1] - 3, ManagerGame.Instance.arrayAdTimes[1]);
    }

    [Fact]
    public void LastIntervalStaysNotAvailableUntilTheDailyResetOfGiftsAndTasks()
    {
        Start();
        Click("Button_Scale");
        // Waits out each interval in arrayAdTimes with two seconds to spare and then claims it, so
        // every interval is used by the end of the loop.
        for (int i = 0; i < ManagerGame.Instance.arrayAdTimes.Count; i++)
        {
            EngineHost.Run(ManagerGame.Instance.arrayAdTimes[i] + 2f);
            Click("Button_Scale");
        }
        EngineHost.Run(2f);
        Assert.Equal(GIFT_STATE.NOT_AVAILABLE, ManagerAds.giftState);
        Assert.True(ButtonAds.Instance.GO_NotAvailable.activeSelf);

        // A relaunch on the same day must keep the gift unavailable.
        GameRun.Launch();
        EngineHost.Run(1.5f);
        Assert.Equal(GIFT_STATE.NOT_AVAILABLE, ManagerAds.giftState);

        // Two days later: the game's task reset runs first at launch and must not take the gifts' day.
        int twoDaysAgo = (int)DateTime.Now.AddDays(-2).Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
        // Both day stamps are Unix seconds from two days back, so the task reset and the gift
        // check each see a new day at this launch.
        PlayerPrefs.SetInt("LastTimeStemp", twoDaysAgo);
        PlayerPrefs.SetInt("LastGiftCheckTimeStemp", twoDaysAgo);
        PlayerPrefs.Save();
        GameRun.Launch();
        EngineHost.Run(1.5f);
        // The gifts' new day cleared the interval index, so the gifts start over from the first
        // countdown.
        Assert.Equal(0, PlayerPrefs.GetInt("IndexTime"));
        Assert.Equal(GIFT_STATE.COUNT_DOWN, ManagerAds.giftState);
        // ...nor the gifts' check on resuming take the tasks' day.
        PlayerPrefs.SetInt("LastTimeStemp", twoDaysAgo);
        // Pause(false) acts as the app resuming, which runs the gifts' day check; the tasks' stamp
        // must come through untouched.
        EngineHost.Pause(false);
        Assert.Equal(twoDaysAgo, PlayerPrefs.GetInt("LastTimeStemp"));
    }

    [Fact]
    public void StoreReportsPricesAndNothingBoughtAndAnswersUnpaid()
    {
        Start();
        ManagerPurchase purchase = ManagerPurchase.Instance;
        // Skip(1) leaves out the enum's first value. Every other product must map back to its
        // store data, have a price and not be owned.
        foreach (InAppProduct product in Enum.GetValues(typeof(InAppProduct)).Cast<InAppProduct>().Skip(1))
        {
            DataInApp data = purchase.GetDataInAppWithInAppID(InAppValue.GetInApp(product).InAppID);
            Assert.Equal(product, data.inAppProduct);
            Assert.NotEmpty(data.localizedPrice);
            Assert.False(data.Purchased());
        }
        int coins = ManagerGame.Instance.Player.Coins, crystals = ManagerGame.Instance.Player.Crystals;
        List<string> failed = new List<string>();
        // Failures and payments go into one list, so any payment would break the exact sequence
        // checked below.
        purchase.CallBack_OnPurchaseFailed += (p, reason) => failed.Add(p + " " + reason);
        purchase.CallBack_ProductPurchased += p => failed.Add("paid " + p);

        // The store fake declines by default, giving PaymentDeclined; with the network off, the
        // next buy fails as PurchasingUnavailable.
        ManagerPurchase.BuyProduct(InAppProduct.PACK_REMOVEADS);
        EngineHost.SetReachability(NetworkReachability.NotReachable);
        ManagerPurchase.BuyProduct(InAppProduct.ITEM_GEMS1);
        Assert.Equal(new[] { "PACK_REMOVEADS PaymentDeclined", "ITEM_GEMS1 PurchasingUnavailable" }, failed);
        // The failed buys changed no currency, ad state or pack state.
        Assert.Equal(coins, ManagerGame.Instance.Player.Coins);
        Assert.Equal(crystals, ManagerGame.Instance.Player.Crystals);
        Assert.True(ManagerAds.Instance.adsOn);
        Assert.False(ManagerGame.Instance.GetDataInAppAction(InAppProduct.PACK_REMOVEADS).IsPurchased);
    }

    [Fact]
    public void PaidPacksGiveCrystalsCoinsItemsPermanentBoostsAndRemoveAds()
    {
        Start();
        DataPlayer player = ManagerGame.Instance.Player;
        List<InAppProduct> purchased = new List<InAppProduct>();
        ManagerPurchase.Instance.CallBack_ProductPurchased += purchased.Add;
        int coins = player.Coins, crystals = player.Crystals;
        // AnswerPaid makes the store fake approve each buy; the finally block clears it again.
        UnityPurchasing.AnswerPaid = true;
        try
        {
            foreach (InAppProduct p in new[] { InAppProduct.PACK_REMOVEADS, InAppProduct.PACK_SPECIAL_PRMBSTS, InAppProduct.PACK_SPECIAL_ALLCHARS, InAppProduct.Permanent_SHIELD })
                ManagerPurchase.BuyProduct(p);
        }
        finally { UnityPurchasing.AnswerPaid = false; }

        Assert.Equal(4, purchased.Count);
        // Net totals across the four packs: 100 crystals and 2000 coins.
        Assert.Equal(crystals + 100, player.Crystals);
        Assert.Equal(coins + 2000, player.Coins);
        Assert.False(ManagerAds.Instance.adsOn);
        // The adsOn pref is saved as -1 once ads are removed.
        Assert.Equal(-1, PlayerPrefs.GetInt("adsOn"));
        foreach (Boosts boost in new[] { Boosts.X2, Boosts.BIGWAND, Boosts.SHIELD, Boosts.POWERSHOT })
            Assert.True(player.GetBoostByID(boost).IsPermanent);
        Assert.All(ManagerGame.Instance.arrayCharsAll, c => Assert.Equal(ProductStates.Opened, c.ProductState));
        Assert.True(ManagerGame.Instance.GetDataInAppAction(InAppProduct.PACK_SPECIAL_PRMBSTS).IsPurchased);
        Assert.Equal(1, PlayerPrefs.GetInt("HasAtLeastOneInApp"));
        // The analytics fake keeps each event as text; the remove-ads pack must show up as this
        // business event.
        Assert.Contains(GameAnalytics.Events, e => e == "business USD 99 Other com.prilaria.elfinsmh2x.gems_ads_coins Shop");
    }

    [Fact]
    public void AnalyticsGetsTheVersionAndPlayTimeAndGameplayTimeOnlyInTheGame()
    {
        // Events is shared by all tests, so it is cleared, under its own lock, before the launch.
        lock (GameAnalytics.Events) GameAnalytics.Events.Clear();
        Start();
        EngineHost.Run(60f);
        // Setting the scene id marks the player as in the game without loading the game scene.
        ManagerApp.currentSceneID = AppScene.GAME;
        // After 61 more seconds the total reaches 2 minutes and gameplay 1 minute; the first 60 s
        // in the menu count only toward the total.
        EngineHost.Run(61f);
        Assert.Contains(GameAnalytics.Events, e => e.StartsWith("dimension01 v_"));
        // Compares the exact sequence, so a gameplay minute counted during menu time would fail.
        Assert.Equal(new[] { "design playTime:total:01_m", "design playTime:total:02_m", "design playTime:gameplay:01_m" },
            GameAnalytics.Events.Where(e => e.Contains("playTime")));
    }

    [Fact]
    public void StudioServerServesTheOfferBannerAndKeepsTheFeedback()
    {
        // Starts the local server fake before the launch so the game's requests reach it.
        StudioServer.Start();
        Start();
        // Passing true includes inactive objects, since the panels start hidden.
        PanelSpecialOffer offer = UnityEngine.Object.FindObjectOfType<PanelSpecialOffer>(true);
        offer.Init(ManagerGame.Instance.GetDataInAppAction(InAppProduct.PACK_SPECIAL_GEMS1));
        EngineHost.Run(0.5f);
        Assert.True(offer.Button_Buy.activeSelf);
        // The background sprite must be the 1-pixel-wide image the server fake sends.
        Assert.Equal(1, offer.transform.Find("Image_Background").GetComponent<Image>().sprite.texture.width);

        PanelSuggestIdea idea = UnityEngine.Object.FindObjectOfType<PanelSuggestIdea>(true);
        idea.gameObject.SetActive(true);
        idea.Text_Message.text = "More wands";
        idea.Trigger_ButtonClick_Send();
        EngineHost.Run(0.5f);
        Assert.True(idea.Text_Thanks.activeSelf);
        // The body is form-encoded, so the space in "More wands" arrives as "+".
        Assert.Contains(StudioServer.Feedback, f => f.StartsWith("id=Magic_Hero_2&message=") && f.EndsWith("More+wands"));
    }
}
