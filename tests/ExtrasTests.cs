/*
 * Covers the rate reward hero, the suggest-an-idea form, the locations hint and the new-item
 * badges in the menu. Through the static using, Do and Active come from MenuTests, so these
 * commands run the same player loop as the other tests. Pause and resume stand for leaving and
 * returning to the app, which is how the rating reward is judged.
 */
using System;
using UnityEngine;
using Xunit;
using static MenuTests;

/// <summary>The rate reward hero, suggest an idea, the location hint, the badges.</summary>
public class ExtrasTests
{
    [Fact]
    public void RatingTheGameOpensAndEquipsTheRewardHeroOnlyAfterTheRewardsWait()
    {
        ToHeroes();
        // The second hero tile carries the gift icon, and the heroes panel offers the RATE button.
        Do("click ItemChar(Clone)#1");
        Do("wait 0.5");
        Assert.Contains("Button_RateGame/Text: \"RATE\"", GameRun.Screen("panelChars"));
        Assert.Contains("Gift(Clone): [shop_icon_gift]", GameRun.Screen("ItemChar(Clone)#1"));
        DataChar hero = Shop.GetCharById(ManagerGame.Instance.RateRewardCharId);

        // Back before the reward's seconds: nothing, and the stamp is spent.
        foreach (string line in new[] { "click Button_RateGame", "click Button_Rate", "pause", "resume" }) Do(line);
        Assert.Equal(ProductStates.Closed, hero.ProductState);

        Do("click Button_RateGame");
        Do("click Button_Rate");
        Do("pause");
        // Moving the popup's stamp back by the RATE reward's seconds makes the absence long
        // enough, so resume unlocks and equips the hero and removes the gift icon.
        PanelChars1.Instance.PopUp_Rate.timeStamp -= PanelRewards.dataRewards.GetDataReward(RewardType.RATE).param;
        Do("resume");
        Do("wait 0.5");
        Assert.Equal(ProductStates.Opened, hero.ProductState);
        Assert.Equal(hero.CharID.ToString(), PlayerPrefs.GetString("CurrentChar"));
        Assert.Contains("\"PLAY\"", GameRun.Screen("GO_BuyButtons"));
        Assert.False(Active("Gift(Clone)"));
    }

    static void SendIdea(string text)
    {
        Do("click GO_SuggestIdea");
        Do("type Text_Message " + text);
        Do("click Button_Send");
        Do("wait 0.5");
    }

    [Fact]
    public void TheSuggestButtonOpensTheFormWhichSendsTheTextToTheStudioAndClosesWithThanks()
    {
        StudioServer.Start();
        ToHeroes();
        Do("click GO_SuggestIdea");
        Do("click Button_Close");
        Assert.False(Active("panelSuggestIdea"));
        SendIdea("More dragons");
        Assert.Contains("Text_Thanks: \"THANK YOU!\"", GameRun.Screen("panelSuggestIdea"));
        // The space in the message arrives form-encoded as a plus sign in the recorded feedback.
        Assert.Contains(StudioServer.Feedback, f => f.EndsWith("More+dragons"));
        Do("wait 0.5");
        Assert.False(Active("panelSuggestIdea"));
    }

    [Fact]
    public void AFeedbackPostTheServerDoesNotAnswerSaysSoAndGivesTheFormBack()
    {
        string hosts = Environment.GetEnvironmentVariable("GAME_HOSTS");
        Environment.SetEnvironmentVariable("GAME_HOSTS", StudioServer.HostName + "=127.0.0.1:9");
        try
        {
            ToHeroes();
            SendIdea("Lost");
            // The error replaces the send button, and half a second later the form returns with
            // the typed message kept.
            Assert.Contains("Text_Error", GameRun.Screen("panelSuggestIdea"));
            Assert.DoesNotContain("Button_Send", GameRun.Screen("panelSuggestIdea"));
            Do("wait 0.5");
            Assert.Contains("Content/Text_Message: \"Lost\"", GameRun.Screen("panelSuggestIdea"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_HOSTS", hosts);
        }
    }

    [Fact]
    public void AfterTheTutorialTheLocationHintShowsAfterTenSecondsHidesOnATapAndNeverAgainOnceLocationsWasChosen()
    {
        ToHeroes(1, () => PlayerPrefs.SetInt("TutorialDone", 1));
        GameRun.Launch();
        Do("wait 3.5");
        Assert.Equal(AppScene.HEROES, ManagerApp.currentSceneID);
        // 3.5 s reaches the heroes screen; 9.7 s later the hint is still hidden, and it appears
        // within the next half second.
        Do("wait 9.7");
        Assert.False(Active("LocationNotification"));
        Do("wait 0.5");
        Assert.Contains("TRY NEW LOCATIONS!", GameRun.Screen("LocationNotification"));

        // Taps in its first two seconds are ignored.
        foreach (string line in new[] { "down Canvas", "up Canvas", "wait 2" }) Do(line);
        Assert.True(Active("LocationNotification"));
        foreach (string line in new[] { "down Canvas", "up Canvas", "wait 0.5" }) Do(line);
        Assert.False(Active("LocationNotification"));

        // Visiting LOCATIONS once stops the hint, even twenty seconds after a restart.
        Do("click Tab_LOCATIONS");
        GameRun.Launch();
        Do("wait 20");
        Assert.False(Active("LocationNotification"));
    }

    [Fact]
    public void BadgesCountTheNewItemsOfALevelUpUntilTheyHaveBeenViewed()
    {
        ToHeroes(1, () => ManagerGame.Instance.LevelUp());
        // After one level up the heroes tab badge reads 3, and the wand and spell buttons 1 each.
        Assert.Contains("notificationItem/Text_Value: \"3\"", GameRun.Screen("Tab_HEROES"));
        Assert.Contains("notificationItem/Text_Value: \"1\"", GameRun.Screen("Button_Wands"));
        Assert.Contains("notificationItem/Text_Value: \"1\"", GameRun.Screen("Button_Spells"));

        // A new item is counted while it is shown the first time, then no more.
        foreach (string line in new[] { "click Button_Wands", "wait 1", "click Button_Back", "wait 1" }) Do(line);
        Assert.Contains("notificationItem/Text_Value: \"2\"", GameRun.Screen("Tab_HEROES"));
        // Worked trace: 3 before, 2 after the first wands visit and 1 after the second, when the
        // wands badge is gone.
        foreach (string line in new[] { "click Button_Wands", "wait 1", "click Button_Back", "wait 1" }) Do(line);
        Assert.Contains("notificationItem/Text_Value: \"1\"", GameRun.Screen("Tab_HEROES"));
        Assert.DoesNotContain("notificationItem", GameRun.Screen("Button_Wands"));
    }
}
