/*
 * Covers held chests, the three-card opening panel, buying chests on the CHESTS tab and the
 * weighted prize draw, through GameTests.Do commands and saved player state. OpenCards clicks the
 * three cards in order and collects each card's prize, so Sum can check that currencies rose by
 * exactly what was drawn. Some tests set Shop.ChestCardPrices by hand to fix the prizes, and
 * GameRun.Launch restarts from saved data to check what persists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Held chests, opening them, the CHESTS screen and buying chests.</summary>
public class ChestTests
{
    static bool Active(string name)
    {
        return EngineHost.LiveObjects().Any(g => g.name == name && g.activeInHierarchy);
    }

    /// <summary>Opens the cards in turn and returns the prizes they gave.</summary>
    static List<DataPrice> OpenCards()
    {
        List<DataPrice> prizes = new List<DataPrice>();
        for (int i = 0; i < 3; i++)
        {
            GameTests.Do("click Card_" + i);
            // Read right after each click, so each entry is the prize of that card.
            prizes.Add(Shop.ChestCardChosenPrice);
        }
        return prizes;
    }

    /// <summary>
    /// Totals one reward type's values; a type missing from the list adds 0.
    /// </summary>
    static int Sum(List<DataPrice> prizes, RewardTypes type)
    {
        return prizes.Where(p => p.rewardType == type).Sum(p => p.value);
    }

    [Fact]
    public void AHeldChestOpensFromTheChestsScreenGivesItsPrizesAndLeavesAndARestartKeepsTheOther()
    {
        DataPlayer player = MenuTests.ToHeroes(1, () =>
        {
            // One silver chest won at level 1 and one gold chest bought, so the tab badge reads 2.
            ManagerGame.Instance.Player.AddChestForLevel(Chests.SILVER, 1, 0.25f);
            ManagerGame.Instance.Player.AddChestForBuy(Chests.GOLD);
        });
        GameTests.Do("click Tab_CHESTS");
        GameTests.Do("wait 1");
        Assert.Contains("Tab_CHESTS/notificationItem/Text_Value: \"2\"", GameRun.Screen("panelTabs"));
        Assert.Contains("ItemHeldChest(Clone): [chest_2]", GameRun.Screen("TR_HeldChests"));

        GameTests.Do("click ItemHeldChest(Clone)#0");
        GameTests.Do("wait 1");
        Assert.Contains("Text_ChestName: \"Silver chest\"", GameRun.Screen("Panel_OpenChest"));
        // While a chest opens, both the chests screen and the tab bar are hidden.
        Assert.False(Active("panelChests") || Active("panelTabs"));
        int coins = player.Coins;
        int crystals = player.Crystals;
        List<DataPrice> prizes = OpenCards();
        // A fourth click on an opened card gives nothing, so currencies rise by exactly the three
        // drawn prizes.
        GameTests.Do("click Card_0");
        Assert.Equal(coins + Sum(prizes, RewardTypes.RandCoins), player.Coins);
        Assert.Equal(crystals + Sum(prizes, RewardTypes.RandCrystals), player.Crystals);
        // Only the opened silver chest is removed; the gold one stays and is the first held chest
        // after a restart.
        Assert.Equal(1, player.GetWonChestsCount());

        GameTests.Do("click GO_Close");
        GameTests.Do("wait 1");
        Assert.Equal(AppScene.CHESTS, ManagerApp.currentSceneID);
        Assert.DoesNotContain("[chest_1]", GameRun.Screen("TR_HeldChests"));
        Assert.Contains("Tab_CHESTS/notificationItem/Text_Value: \"1\"", GameRun.Screen("panelTabs"));

        GameRun.Launch();
        Assert.Equal(1, ManagerGame.Instance.Player.GetWonChestsCount());
        Assert.Equal(Chests.GOLD, ManagerGame.Instance.Player.GetChestAt(0).ChestID);
    }

    [Fact]
    public void AChestIsBoughtOnTheChestsScreenOnlyWithEnoughMoneyOrAnExchangeAndThenOpens()
    {
        DataPlayer player = MenuTests.ToHeroes();
        GameTests.Do("click Tab_CHESTS");
        GameTests.Do("wait 1");
        GameTests.Do("click ItemChest(Clone)#1");
        Assert.Contains("GO_BuyWithCoins/Text: \"250\"", GameRun.Screen("panelChests"));
        // 150 coins fall short of the 250 price and no crystals are held, so both buttons raise
        // the alert and nothing is bought.
        GameTests.Do("click GO_BuyWithCoins");
        Assert.Contains("\"NOT ENOUGH COINS!\"", GameRun.Screen("GO_NotEnoughCurrency"));
        GameTests.Do("wait 2");
        GameTests.Do("click GO_BuyWithCrystals");
        Assert.Contains("\"NOT ENOUGH CRYSTALS!\"", GameRun.Screen("GO_NotEnoughCurrency"));
        Assert.Equal(0, player.GetWonChestsCount());
        Assert.Equal(150, player.Coins);

        // 4 crystals cover the missing 100 coins, spending every coin and crystal, and the bought
        // chest opens at once instead of being held.
        player.AddCrystals(4);
        GameTests.Do("click GO_BuyWithCoins");
        GameTests.Do("click Button_BuyMissingCoins");
        GameTests.Do("wait 1");
        Assert.Equal(0, player.Coins);
        Assert.Equal(0, player.Crystals);
        Assert.Contains("Text_ChestName: \"Gold chest\"", GameRun.Screen("Panel_OpenChest"));
        Assert.Equal(AppScene.CHESTS, ManagerApp.prevSceneID);
        OpenCards();
        Assert.Equal(0, player.GetWonChestsCount());
    }

    [Fact]
    public void OverTheGameAGiftChestOpensAndTheHeldCountFollowsAndThePlayGoesOn()
    {
        GameTests.Play();
        DataPlayer player = ManagerGame.Instance.Player;
        player.AddChestForBuy(Chests.SILVER);
        player.AddChestForBuy(Chests.SILVER);
        // With two chests held, the held count reads 0 while the cards are shown and 2 once all
        // three are opened, and closing returns to the running game.
        GameTests.Do("click Button_Scale");
        Assert.Contains("Text_Count: \"0\"", GameRun.Screen("Panel_Chests"));
        OpenCards();
        Assert.Contains("Text_Count: \"2\"", GameRun.Screen("Panel_Chests"));
        GameTests.Do("click GO_Close");
        GameTests.Do("wait 1");
        Assert.False(Active("Panel_OpenChest"));
        Assert.Equal(Scenes.Game, SceneManager.GetActiveScene().name);
        Assert.Equal(GameState.GAME, SceneGame.gameState);
    }

    [Fact]
    public void EachPrizeTypeIsGivenAsItsTypeSays()
    {
        DataPlayer player = MenuTests.ToHeroes(1, () =>
        {
            ManagerGame.Instance.Player.AddChestForBuy(Chests.SILVER);
            ManagerGame.Instance.Player.AddChestForBuy(Chests.SILVER);
        });
        // Activating the panel directly and replacing Shop.ChestCardPrices fixes what the three
        // cards give.
        PanelOpenChest panel = CanvasPanels.Instance.Panel_OpenChest;
        panel.Activate(player.GetChestAt(0));
        Shop.ChestCardPrices = new List<DataPrice> { DataPrice.Create(RewardTypes.RandCoins, RewardValues.Gold1, 7), DataPrice.Create(RewardTypes.RandCrystals, RewardValues.Crystal1, 3), DataPrice.Create(RewardTypes.ItemChar, RewardValues.hermione, 0) };
        OpenCards();
        // Worked numbers: 150 starting coins plus 7 give 157, 3 crystals are added, and hermione
        // is unlocked, equipped and shown on the heroes tab.
        Assert.Equal(157, player.Coins);
        Assert.Equal(3, player.Crystals);
        Assert.Equal(ProductStates.Opened, Shop.GetCharById(Chars.hermione).ProductState);
        Assert.Equal(Chars.hermione, player.CharID);
        Assert.Contains("Tab_HEROES/Image_Icon: [hermione]", GameRun.Screen("panelTabs"));

        panel.Activate(player.GetChestAt(0));
        Shop.ChestCardPrices = new List<DataPrice> { DataPrice.Create(RewardTypes.ItemWand, RewardValues.ron, 0), DataPrice.Create(RewardTypes.ItemSpell, RewardValues.s06, 0), DataPrice.Create(RewardTypes.Boost_SHIELD, RewardValues.SHIELD, 2) };
        OpenCards();
        Assert.Equal(ProductStates.Opened, Shop.GetWandById(Wands.ron).ProductState);
        Assert.Equal(ProductStates.Opened, Shop.GetSpellById(Spells.s06).ProductState);
        // A SHIELD prize of 2 adds 2 minutes, 120 s, shown on its card as +2 MIN; both chests are
        // gone afterwards.
        Assert.Equal(120f, player.GetBoostByID(Boosts.SHIELD).CurrentTime);
        Assert.Contains("Card_2/Text: \"+2 MIN\"", GameRun.Screen("Panel_OpenChest"));
        Assert.Equal(0, player.GetWonChestsCount());
    }

    [Fact]
    public void TheDrawFollowsTheWeightsWithoutRepeatsAndPadsWithTheFirstPrize()
    {
        GameRun.NewPlayer();
        GameRun.Launch();
        DataChest chest = DataChest.Create(Chests.SILVER, ChestType.SIMPLE, "Test", 1, 0, 0);
        chest.AddReward(DataReward.Create(RewardTypes.RandCoins, RewardValues.Gold1, 5, 5, 60));
        chest.AddReward(DataReward.Create(RewardTypes.RandCrystals, RewardValues.Crystal1, 2, 2, 30));
        chest.AddReward(DataReward.Create(RewardTypes.Boost_X2, RewardValues.X2, 1, 1, 10));
        // Seeded so the 1000 draws repeat; with weights 60, 30 and 10 the first prize must fall in
        // bands around 600 and 100, and every draw holds three different types.
        Random.InitState(1);
        List<DataPrice[]> draws = Enumerable.Range(0, 1000).Select(i => chest.GetReward()).ToList();
        Assert.True(draws.All(d => d.Select(p => p.rewardType).Distinct().Count() == 3));
        Assert.InRange(draws.Count(d => d[0].rewardType == RewardTypes.RandCoins), 550, 670);
        Assert.InRange(draws.Count(d => d[0].rewardType == RewardTypes.Boost_X2), 50, 140);
        // Drawing leaves the chest's reward list unchanged.
        Assert.Equal(3, chest.ArrayRewards.Count);

        // No hero exists in a window far above the player's level, so only the coins are drawn.
        chest.ClearRewards();
        chest.AddReward(DataReward.Create(RewardTypes.RandChar, RewardValues.NONE, 100, 100, 90));
        chest.AddReward(DataReward.Create(RewardTypes.RandCoins, RewardValues.Gold1, 5, 5, 10));
        DataPrice[] prizes = chest.GetReward();
        Assert.True(prizes.All(p => p == prizes[0] && p.rewardType == RewardTypes.RandCoins));

        chest.ClearRewards();
        chest.AddReward(DataReward.Create(RewardTypes.RandWand, RewardValues.NONE, 100, 100, 1));
        // When no reward can be drawn at all, the draw gives null.
        Assert.Null(chest.GetReward());
    }

    [Fact]
    public void RemovingAChestThatIsNotTheLastKeepsTheOthersAndTheNextWonAcrossARestart()
    {
        GameRun.NewPlayer();
        GameRun.Launch();
        DataPlayer player = ManagerGame.Instance.Player;
        // Three chests, the first removed, then a fourth added: after a restart the order is GOLD,
        // PURPLE, spells1, and PURPLE keeps its level 4 and 0.25 percent.
        player.AddChestForLevel(Chests.SILVER, 3, 0.5f);
        player.AddChestForBuy(Chests.GOLD);
        player.AddChestForLevel(Chests.PURPLE, 4, 0.25f);
        player.RemoveWonChest(player.GetChestAt(0));
        player.AddChestForBuy(Chests.spells1);

        GameRun.Launch();
        player = ManagerGame.Instance.Player;
        Assert.Equal(new[] { Chests.GOLD, Chests.PURPLE, Chests.spells1 }, Enumerable.Range(0, 3).Select(i => player.GetChestAt(i).ChestID));
        Assert.Equal(4, player.GetChestAt(1).Level);
        Assert.Equal(0.25f, player.GetChestAt(1).ChestPercent);
        Assert.Equal(3, player.GetWonChestsCount());
    }
}
