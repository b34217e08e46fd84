/*
 * Loses runs in the game scene and checks the finish screen: run counters, revive price and
 * payment, replay, the upgrade nudge and share analytics. Lose starts a run at the given level,
 * raises the player to the given level and calls Die, which steps frames until FINISH and then
 * lets the screen animate in. The revive price starts at 50 coins and is 100 on the second death
 * of a run.
 */
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The finish screen, reached by losing a run in the game scene host/ builds.</summary>
public class FinishTests
{
    /// <summary>The player of that level stands still until shot down; the screen and its revive button pop in.</summary>
    static SceneGame Lose(int playerLevel = 1, int level = 0)
    {
        SceneGame game = GameTests.Play(level: level);
        // The player starts at level 1, so playerLevel - 1 levels are added.
        ManagerGame.Instance.Player.AddLevel(playerLevel - 1);
        Die();
        return game;
    }

    static void Die()
    {
        // Steps at most 7200 frames until FINISH; the further 1.7 s lets the screen and revive
        // button appear.
        for (int i = 0; i < 7200 && SceneGame.gameState != GameState.FINISH; i++) EngineHost.Step();
        EngineHost.Run(1.7f);
    }

    static bool Active(string name)
    {
        return EngineHost.LiveObjects().Any(g => g.name == name && g.activeInHierarchy);
    }

    [Fact]
    public void TheResultsShowTheRunsKillsComboCoinsRevivePriceAndTaskAndTheNewItemsAfterALevelUp()
    {
        SceneGame game = GameTests.Play();
        // Shoots idle enemies until a level up or 3600 frames, so the run has kills to count and
        // new items to show.
        for (int i = 0; i < 3600 && !game.levelUpped; i++)
        {
            ItemEnemyNew enemy = game._arrayItemEnemy.FirstOrDefault(e => e.charState == CharState.IDLE);
            if (enemy != null) GameTests.ShootDown(enemy);
            else EngineHost.Step();
        }
        Die();
        string screen = GameRun.Screen("SceneFinish");
        Assert.True(game.countLethalKills > 0);
        Assert.Contains("TX_LethalKills: \"" + game.countLethalKills + "\"", screen);
        Assert.Contains("TX_DoubleKills: \"" + game.countDoubleKills + "\"", screen);
        Assert.Contains("TX_TripleKills: \"" + game.countTripleKills + "\"", screen);
        Assert.Contains("TX_ComboCoins: \"" + game.countComboCoins + "\"", screen);
        Assert.Contains("Text_ReviveCoins: \"REVIVE FOR  50\"", screen);
        DataTaskLive task = ManagerGame.Instance.CurrentLocation.DataLiveTask;
        Assert.Contains("Panel_Task/Text_ReviveCoins: \"" + task.EnemyCount + " / " + task.EnemyTotalCount + "\"", screen);
        Assert.Contains("SceneFinish/PanelNewItemsInGame(Clone): [PanelNewItemsInGame]", screen);
        // By the time the screen is shown, levelUpped reads false again.
        Assert.False(game.levelUpped);
    }

    [Fact]
    public void ReplayHidesTheScreenAndStartsANewRunOfTheLevel()
    {
        SceneGame game = Lose(level: 3);
        GameTests.Do("click Button_Replay");
        EngineHost.Run(0.5f);
        Assert.False(game.sceneFinish.GO_Content.activeSelf);
        Assert.False(game.sceneFinish.Button_Revive.gameObject.activeSelf);
        Assert.Equal(GameState.GAME, SceneGame.gameState);
        // Replay starts over: the line is near empty and the level panel shows level 3.
        Assert.True(game.lineScale < 0.05f);
        Assert.Contains("Text_Level: \"3\"", GameRun.Screen("Panel_Level"));
    }

    [Fact]
    public void ReviveTakesTheShownPriceGoesOnWhereTheRunStoppedAndDoublesTheNextPrice()
    {
        SceneGame game = Lose();
        int coins = ManagerGame.Instance.Player.Coins;
        float line = game.lineScale;
        // Worked numbers: the 50 shown is taken and displayed, play resumes, and the line keeps
        // growing from where it stopped.
        GameTests.Do("click Button_Revive");
        Assert.Equal(coins - 50, ManagerGame.Instance.Player.Coins);
        Assert.Contains("Text_Value: \"" + (coins - 50) + "\"", GameRun.Screen("Panel_Coins"));
        Assert.Equal(GameState.GAME, SceneGame.gameState);
        EngineHost.Run(0.5f);
        Assert.False(game.sceneFinish.GO_Content.activeSelf);
        Assert.True(game.lineScale > line);

        Die();
        // A second death in the same run asks 100, and a restart keeps the coins as paid.
        Assert.Contains("REVIVE FOR  100", GameRun.Screen("Button_Revive"));
        coins = ManagerGame.Instance.Player.Coins;
        GameRun.Launch();
        Assert.Equal(coins, ManagerGame.Instance.Player.Coins);
    }

    [Fact]
    public void ReviveShortOfCoinsOpensTheNotEnoughCoinsPanelOrWithCrystalsTheExchangeThatRevives()
    {
        Lose();
        DataPlayer player = ManagerGame.Instance.Player;
        // 30 coins against the 50 price: without crystals the not-enough-coins panel opens and the
        // run stays finished.
        player.SubCoins(player.Coins - 30);
        GameTests.Do("click Button_Revive");
        Assert.True(Active("PanelNotEnoughCoinsInGame(Clone)"));
        Assert.Equal(GameState.FINISH, SceneGame.gameState);
        GameTests.Do("click Button_Close");
        Assert.False(Active("PanelNotEnoughCoinsInGame(Clone)"));

        // Worked exchange: 20 coins are missing and one crystal buys 25, so crystals go from 2 to
        // 1, 30 + 25 - 50 leaves 5 coins, and the revive goes through.
        player.AddCrystals(2);
        GameTests.Do("click Button_Revive");
        string panel = GameRun.Screen("Panel_BuyMissingCoins");
        Assert.Contains("Text_Crystals: \"1\"", panel);
        Assert.Contains("Text_Coins: \"25\"", panel);
        GameTests.Do("click Button_BuyMissingCoins");
        Assert.Equal(1, player.Crystals);
        Assert.Equal(5, player.Coins);
        Assert.Equal(GameState.GAME, SceneGame.gameState);
        EngineHost.Run(0.5f);
        Assert.False(Active("Panel_BuyMissingCoins"));
    }

    [Fact]
    public void AtLevelThreeTheOptionalNudgeShowsAndHomeStartsTheUpgradeTutorialInTheMenu()
    {
        // At player level 3 the optional nudge replaces revive, is logged and sets UpgradeTutorial
        // to 1; Home raises it to 2 and lands on the heroes tab.
        SceneGame game = Lose(playerLevel: 3);
        ForceToUpgrade nudge = game.sceneFinish.SC_ForceToUpgrade;
        Assert.True(nudge.gameObject.activeSelf && nudge.GO_Type1.activeSelf && !nudge.GO_Type2.activeSelf);
        Assert.False(game.sceneFinish.Button_Revive.gameObject.activeSelf);
        Assert.Contains("design UpgradeTutorial:Displayed:Optional", GameAnalytics.Events);
        Assert.Equal(1, PlayerPrefs.GetInt("UpgradeTutorial"));

        GameTests.Do("click Button_Home");
        Assert.Equal(2, PlayerPrefs.GetInt("UpgradeTutorial"));
        Assert.Contains("design UpgradeTutorial:Started:Optional", GameAnalytics.Events);
        EngineHost.Run(1f);
        Assert.Equal(Scenes.MainMenu, SceneManager.GetActiveScene().name);
        Assert.Equal(AppScene.HEROES, ManagerApp.currentSceneID);
    }

    [Fact]
    public void FromLevelFourTheNudgeIsMandatoryUntilAnUpgradeThenReviveShowsWithTheUpgradeBadge()
    {
        // From level 4 the nudge is mandatory; once UpgradeDone is set, the next death shows
        // revive again.
        SceneGame game = Lose(playerLevel: 4, level: 4);
        SceneFinish finish = game.sceneFinish;
        Assert.True(finish.SC_ForceToUpgrade.GO_Type2.activeSelf && !finish.SC_ForceToUpgrade.GO_Type1.activeSelf);
        Assert.False(finish.Button_Revive.gameObject.activeSelf);
        Assert.Contains("design UpgradeTutorial:Displayed:Mandatory", GameAnalytics.Events);

        PlayerPrefs.SetInt("UpgradeDone", 1);
        GameTests.Do("click Button_Replay");
        Die();
        Assert.True(finish.Button_Revive.gameObject.activeSelf);
        Assert.True(finish.CheckIfUpgradeIsNeeded());
        // The Home badge is the new heroes, wands and spells plus one for the pending upgrade.
        int badge = ManagerGame.Instance.NewChars + ManagerGame.Instance.NewWands + ManagerGame.Instance.NewSpells + 1;
        Assert.Contains("SC_NotificationItem/Text_Value: \"" + badge + "\"", GameRun.Screen("Button_Home"));
        // Over 180 frames the upgrade notice's alpha pulses between about 0.5 and 1.
        float[] pulse = Enumerable.Range(0, 180).Select(i => { EngineHost.Step(); return finish.CG_UpgadeNotification.alpha; }).ToArray();
        Assert.InRange(pulse.Min(), 0.5f, 0.52f);
        Assert.InRange(pulse.Max(), 0.98f, 1f);
    }

    [Fact]
    public void ShareSendsItsAnalyticsEvent()
    {
        Lose();
        // Sharing logs ShareTrying as the latest event and leaves the run finished.
        GameTests.Do("click Button_Share");
        Assert.Equal("design ShareTrying", GameAnalytics.Events.Last());
        Assert.Equal(GameState.FINISH, SceneGame.gameState);
    }
}
