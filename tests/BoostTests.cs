/*
 * Checks the timed boosts from the BOOSTS tab, during a run and across restarts, through
 * GameTests.Do commands, text read back from GameRun.Screen and the player's DataBoost objects.
 * DataBoost holds seconds while tiles show minutes, so one bought minute is 60f in the data and
 * "1:00" on screen. GameRun.Launch restarts from saved preferences, which is how saved time and
 * permanent purchases are checked.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Boosts: the BOOSTS screen, boosts counting down in play, their effects, the in-game boosts panel, permanent boosts.</summary>
public class BoostTests
{
    /// <summary>
    /// Re-read on every access because GameRun.Launch gives ManagerGame a new Player, and a kept
    /// reference would point at the old one.
    /// </summary>
    static DataBoost X2 { get { return ManagerGame.Instance.Player.dataBoostX2; } }

    static DataPlayer ToBoosts(System.Action setup)
    {
        DataPlayer player = MenuTests.ToHeroes(setup: setup);
        GameTests.Do("click Tab_BOOSTS");
        GameTests.Do("wait 1");
        return player;
    }

    [Fact]
    public void OnTheBoostsScreenTheFirstMinuteIsFreeThenMinutesCostCoinsOrCrystalsOrRaiseTheAlert()
    {
        // Setup adds 2 crystals; with 150 starting coins the first minute is free, the second
        // costs all 150, and the third is refused with time left at 120 s.
        DataPlayer player = ToBoosts(() => ManagerGame.Instance.Player.AddCrystals(2));
        Assert.Contains("Text_Time: \"0:00\"", GameRun.Screen("BoostView_X2"));
        Assert.Contains("GO_Free: \"FREE\"", GameRun.Screen("BoostView_X2"));
        GameTests.Do("click BoostView_X2");
        Assert.Contains("Text_Time: \"1:00\"", GameRun.Screen("BoostView_X2"));
        Assert.Contains("Text_Price: \"150\"", GameRun.Screen("BoostView_X2"));
        Assert.Equal(150, player.Coins);
        GameTests.Do("click BoostView_X2");
        Assert.Contains("Text_Time: \"2:00\"", GameRun.Screen("BoostView_X2"));
        Assert.Equal(0, player.Coins);

        GameTests.Do("click BoostView_X2");
        Assert.True(PanelTab.Instance.transform.Find("GO_NotEnoughCurrency").gameObject.activeSelf);
        Assert.Equal(120f, X2.CurrentTime);
        // 2 plus 4 makes the 6 crystals the exchange asks for the third minute; afterwards both
        // currencies are zero and the tile reads 3:00.
        player.AddCrystals(4);
        GameTests.Do("click BoostView_X2");
        Assert.Contains("\"6\"", GameRun.Screen("Panel_BuyMissingCoins"));
        GameTests.Do("click Button_BuyMissingCoins");
        GameTests.Do("wait 0.5");
        Assert.Contains("Text_Time: \"3:00\"", GameRun.Screen("BoostView_X2"));
        Assert.Equal(0, player.Crystals);
        Assert.Equal(0, player.Coins);
    }

    [Fact]
    public void TimeIsCappedAtTenMinutesAndPastNineTheTileOffersThePermanentBoost()
    {
        // Starting at 9 minutes, one click reaches the 600-second cap, and minutes added beyond it
        // are dropped.
        DataPlayer player = ToBoosts(() => ManagerGame.Instance.Player.AddTimeToBoost(Boosts.X2, 9));
        player.AddCoins(1000);
        GameTests.Do("click BoostView_X2");
        Assert.Equal(600f, X2.CurrentTime);
        player.AddTimeToBoost(Boosts.X2, 3);
        Assert.Equal(600f, X2.CurrentTime);
        Assert.False(CanvasPanels.Instance.Panel_PermanentBoost.gameObject.activeSelf);

        int coins = player.Coins;
        // A click on a capped tile charges nothing and opens the permanent boost offer with its
        // name and store price.
        GameTests.Do("click BoostView_X2");
        Assert.Equal(coins, player.Coins);
        Assert.Contains("Text_Name: \"DOUBLE COINS\"", GameRun.Screen("Panel_PermanentBoost"));
        Assert.Contains("Text_Price: \"$0.99\"", GameRun.Screen("Panel_PermanentBoost"));
    }

    [Fact]
    public void BoostsCountDownInPlayAreSavedAtGameOverAndThenBlockedForAWhile()
    {
        SceneGame game = GameTests.Play();
        ManagerGame.Instance.Player.AddTimeToBoost(Boosts.X2, 1);
        // One minute less ten seconds of play leaves about 50 s, and the in-run panel shows the
        // same formatted time.
        EngineHost.Run(10f);
        Assert.InRange(X2.CurrentTime, 49.9f, 50.1f);
        Assert.Contains("Text_Time: \"" + DataBoost.FormatedTime(X2.CurrentTime) + "\"", GameRun.Screen("Panel_Boosts"));

        // At game over the remaining seconds are saved under Boost_X2; a tile click and Pause then
        // neither charge coins nor leave FINISH.
        GameTests.Do("tap SceneGame.Trigger_ButtonClick_GameOver");
        EngineHost.Run(1f);
        float left = X2.CurrentTime;
        Assert.Equal(left, PlayerPrefs.GetFloat("Boost_X2"));
        int coins = ManagerGame.Instance.Player.Coins;
        GameTests.Do("click BoostView_X2");
        GameTests.Do("click Button_Pause");
        Assert.Equal(coins, ManagerGame.Instance.Player.Coins);
        Assert.Equal(GameState.FINISH, SceneGame.gameState);
        // Twenty seconds later the panel is interactable again, the time has not run down, and a
        // restart reads it back as ACTIVE.
        EngineHost.Run(20f);
        Assert.True(game.Panel_Boosts.CG_Main.interactable);
        Assert.Equal(left, X2.CurrentTime);

        GameRun.Launch();
        Assert.Equal(left, X2.CurrentTime);
        Assert.Equal(BoostState.ACTIVE, X2.State);
    }

    [Fact]
    public void ARunningOutBoostTurnsPassiveAndSavesItsZero()
    {
        GameTests.Play();
        // With 2 s the boost is still ACTIVE after one second and PASSIVE at zero after two and a
        // half, and that zero is saved.
        X2.AddSeconds(2f);
        EngineHost.Run(1f);
        Assert.Equal(BoostState.ACTIVE, X2.State);
        EngineHost.Run(1.5f);
        Assert.Equal(BoostState.PASSIVE, X2.State);
        Assert.Equal(0f, X2.CurrentTime);
        Assert.Equal(0f, PlayerPrefs.GetFloat("Boost_X2"));
    }

    /// <summary>The coins a head shot on the first enemy pays, with the X2 boost on or off.</summary>
    static int KillCoins(bool x2)
    {
        SceneGame game = GameTests.Play();
        if (x2) ManagerGame.Instance.Player.AddTimeToBoost(Boosts.X2, 1);
        int coins = ManagerGame.Instance.Player.Coins;
        // A 1000-power bolt at the first enemy's head; the coin difference is what that kill paid.
        GameTests.Bolt(game._arrayItemEnemy[0]._itemChar.transform.Find("Head").position, 1000f);
        Assert.Equal(x2, GameRun.Screen("ControllerCombo").Contains("Banner_2X"));
        return ManagerGame.Instance.Player.Coins - coins;
    }

    [Fact]
    public void X2PaysAKillTwiceWithItsBanner()
    {
        int coins = KillCoins(false);
        Assert.True(coins > 0);
        // Two separate runs give the plain and boosted payouts; the boosted one must be exactly
        // double and show the 2X banner.
        Assert.Equal(2 * coins, KillCoins(true));
    }

    [Fact]
    public void PowerShotAndBigWandMakeStrongerBiggerShotsAndTheShieldStopsEnemyBullets()
    {
        SceneGame game = GameTests.Play();
        ItemPlayer player = game.itemPlayer;
        // Each shot waits a second, clears earlier bullets so the child search finds the new one,
        // and reseeds Random with 7 so both shots draw the same values.
        ItemBullet Shot()
        {
            EngineHost.Run(1f);
            player._itemSpell.DisableLiveBullets();
            Random.InitState(7);
            player.TouchDown(0);
            return player._itemSpell.GetComponentInChildren<ItemBullet>();
        }
        ItemBullet plain = Shot();
        float power = plain.Power;
        Assert.Equal(Vector3.one, plain.transform.localScale);
        ManagerGame.Instance.Player.AddTimeToBoost(Boosts.POWERSHOT, 1);
        ManagerGame.Instance.Player.AddTimeToBoost(Boosts.BIGWAND, 1);
        ItemBullet boosted = Shot();
        // POWERSHOT doubles the bullet's power and BIGWAND doubles its scale.
        Assert.Equal(2 * power, boosted.Power);
        Assert.Equal(2 * Vector3.one, boosted.transform.localScale);

        ItemSpell enemySpell = game._arrayItemEnemy[0]._itemSpell;
        Vector3 at = player.Point_Center.position + new Vector3(0.3f, 0f, 0f);
        player.Panel_PlayerMana.manaValue = 0f;
        // A power-10 enemy bullet aimed just beside the player costs 10 health; once SHIELD is on,
        // the same shot costs nothing more.
        enemySpell.Shoot(180f, at, 10f);
        EngineHost.Step();
        Assert.Equal(player.healthMax - 10f, player.healthValue);
        ManagerGame.Instance.Player.AddTimeToBoost(Boosts.SHIELD, 1);
        EngineHost.Step();
        Assert.Contains("<shield>", GameRun.Screen("ItemPlayer"));
        enemySpell.Shoot(180f, at, 10f);
        EngineHost.Step();
        Assert.Equal(player.healthMax - 10f, player.healthValue);
    }

    [Fact]
    public void ThePauseButtonOpensTheBoostsPanelWhichContinuesOrReplaysAndAtTheFinishGoesBack()
    {
        SceneGame game = GameTests.Play();
        ManagerGame.Instance.Player.AddTimeToBoost(Boosts.X2, 1);
        GameTests.Do("click Button_Pause");
        Assert.Equal(GameState.PAUSE, SceneGame.gameState);
        Assert.Contains("REPLAY", GameRun.Screen("PanelBoostsInGame(Clone)"));
        // While paused the boost does not count down, so X2 still holds 60 s; after Continue it
        // drops below.
        EngineHost.Run(2f);
        Assert.Equal(60f, X2.CurrentTime);
        DataPlayer data = ManagerGame.Instance.Player;
        // Spending POWERSHOT's free minute and all coins makes its tile open the not-enough-coins
        // panel.
        data.dataBoostPowerShot.UseFreeBoost();
        data.SubCoins(data.Coins);
        GameTests.Do("click BoostView_POWERSHOT");
        Assert.Contains("NOT ENOUGH COINS", GameRun.Screen("Panel_NotEnoughCoinsForBoost"));
        GameTests.Do("click Button_Close");
        GameTests.Do("click Button_Continue");
        Assert.Equal(GameState.GAME, SceneGame.gameState);
        EngineHost.Run(1f);
        Assert.True(X2.CurrentTime < 60f);

        // Health is lowered to 1 first, so the full health after Replay shows the run started
        // over.
        game.itemPlayer.healthValue = 1f;
        GameTests.Do("click Button_Pause");
        GameTests.Do("click Button_Replay");
        Assert.Equal(GameState.GAME, SceneGame.gameState);
        Assert.Equal(game.itemPlayer.healthMax, game.itemPlayer.healthValue);

        GameTests.Do("tap SceneGame.Trigger_ButtonClick_GameOver");
        EngineHost.Run(1f);
        // Opened from the finish screen the panel has no REPLAY, and Continue goes back to the
        // finish content instead of play.
        GameTests.Do("tap SceneFinish.Trigger_ButtonClick_Boost");
        EngineHost.Run(1f);
        Assert.DoesNotContain("REPLAY", GameRun.Screen("PanelBoostsInGame(Clone)"));
        GameTests.Do("click Button_Continue");
        EngineHost.Run(1f);
        Assert.Equal(GameState.FINISH, SceneGame.gameState);
        Assert.True(game.sceneFinish.GO_Content.activeSelf);
    }

    [Fact]
    public void AFreeMinuteTakenInThePausePanelLeavesTheBarsTileAtItsPrice()
    {
        GameTests.Play();
        GameTests.Do("click Button_Pause");
        GameTests.Do("wait 0.5");
        GameTests.Do("click BoostView_X2#0"); // the panel's tile (the bar's is #1)
        Assert.False(X2.HasFreeBoost);
        GameTests.Do("click Button_Continue");
        EngineHost.Run(0.5f);
        string bar = GameRun.Screen("Panel_Boosts");
        // Taking the free minute in the pause panel's tile also clears it for the bar's tile,
        // which shows the 150-coin price.
        Assert.Contains("BoostView_X2/GO_Consumable/GO_Paid/Text_Price: \"150\"", bar);
        Assert.DoesNotContain("BoostView_X2/GO_Consumable/GO_Free", bar);
    }

    [Fact]
    public void TheFinishBoostsPanelShowsZeroForABoostThatRanOutInPlay()
    {
        GameTests.Play();
        X2.AddSeconds(2f);
        GameTests.Do("click Button_Pause");
        GameTests.Do("wait 0.5");
        GameTests.Do("click Button_Continue");
        // The 2 s boost runs out during three seconds of play, and the finish panel opened later
        // must show 0:00.
        EngineHost.Run(3f);
        GameTests.Do("tap SceneGame.Trigger_ButtonClick_GameOver");
        EngineHost.Run(1f);
        GameTests.Do("tap SceneFinish.Trigger_ButtonClick_Boost");
        EngineHost.Run(1f);
        Assert.Contains("BoostView_X2/GO_Consumable/Text_Time: \"0:00\"", GameRun.Screen("PanelBoostsInGame(Clone)"));
    }

    [Fact]
    public void APermanentBoostBoughtInTheStoreStaysActiveForGoodAndAnUnpaidOneIsNot()
    {
        // 570 s is past nine minutes, so the click opens the permanent offer, and its Buy fails
        // while unpaid.
        ToBoosts(() => ManagerGame.Instance.Player.dataBoostX2.AddSeconds(570f));
        GameTests.Do("click BoostView_X2");
        GameTests.Do("click Button_Buy");
        Assert.Contains("PURCHASE FAILED", GameRun.Screen("Panel_InAppPurchaseStatus"));
        Assert.False(X2.IsPermanent);

        UnityPurchasing.AnswerPaid = true;
        try
        {
            GameTests.Do("click Button_Buy");
            // With payment on, permanent X2 is bought through the offer's button and permanent
            // SHIELD directly through ManagerPurchase.
            ManagerPurchase.BuyProduct(InAppProduct.Permanent_SHIELD);
        }
        finally { UnityPurchasing.AnswerPaid = false; }
        DataBoost shield = ManagerGame.Instance.Player.dataBoostShield;
        Assert.Equal(BoostState.ACTIVE, shield.State);
        Assert.Contains("PURCHASE SUCCESSFUL", GameRun.Screen("Panel_InAppPurchaseStatus"));
        Assert.False(CanvasPanels.Instance.Panel_PermanentBoost.gameObject.activeSelf);
        Assert.Contains("GO_Permanent: \"PERMANENT\"", GameRun.Screen("BoostView_X2"));
        Assert.DoesNotContain("Text_Time", GameRun.Screen("BoostView_X2"));

        GameRun.Launch();
        shield = ManagerGame.Instance.Player.dataBoostShield;
        Assert.True(X2.IsPermanent);
        Assert.Equal(BoostState.ACTIVE, shield.State);
        PlayerPrefs.SetInt("TutorialDone", 1);
        EngineHost.Run(0.5f);
        DoorsGlobal.Instance.CloseDoorsLoadGame();
        EngineHost.Run(5f);
        Assert.Equal(GameState.GAME, SceneGame.gameState);
        Assert.Equal(BoostState.ACTIVE, X2.State);
        Assert.Equal(BoostState.ACTIVE, shield.State);

        // The game's tiles leave with their scene, and their handlers with them.
        GameTests.Do("tap SceneFinish.Trigger_ButtonClick_Home");
        EngineHost.Run(1f);
        GameTests.Do("click Tab_BOOSTS");
        GameTests.Do("wait 1");
        // Every handler left on the static event must have a live target; casting to
        // UnityEngine.Object makes a destroyed target test false.
        Assert.All(CanvasPanels.OnPermanentBoostPurchased.GetInvocationList(), h => Assert.True((Object)h.Target));
    }
}
