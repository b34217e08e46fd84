/*
 * Drives the main menu end to end by feeding text commands such as "wait 4" and "click
 * School(Clone)" to PlayerLoop.Execute, then checks the results in ManagerGame, ManagerApp,
 * PlayerPrefs and the text dumps from GameRun.Screen. Most tests begin with ToHeroes, which makes
 * a fresh player and clicks through the quiz. The waits are sized so that door, quiz and fade
 * transitions have finished before an assertion reads the screen. A "#i" suffix on a name targets
 * the i-th object with that name.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu, played through the player loop on the scene host/ builds.</summary>
public class MenuTests
{
    /// <summary>
    /// Splits on single spaces, so a command word or object name that contains a space is broken
    /// into separate arguments. Command output goes to TextWriter.Null, so only state changes are
    /// observable.
    /// </summary>
    internal static void Do(string line)
    {
        PlayerLoop.Execute(line.Split(' '), TextWriter.Null);
    }

    /// <summary>A new player through the quiz onto the heroes screen, its level and setup made first.</summary>
    internal static DataPlayer ToHeroes(int level = 1, System.Action setup = null)
    {
        // NewPlayer runs before Launch so the launch starts from an empty save and shows the quiz.
        GameRun.NewPlayer();
        GameRun.Launch();
        // The player starts at level 1, so only level - 1 is added: ToHeroes(8) adds 7 and the
        // default adds 0.
        ManagerGame.Instance.Player.AddLevel(level - 1);
        // Setup runs after the level is raised but before the quiz is clicked, so products it
        // opens are already in place when the heroes screen builds its cards.
        if (setup != null) setup();
        Do("wait 4");
        // The unsuffixed name clicks the first school card, which the first test shows leads to
        // harry. The 3-second wait covers the 0.5 s hero reveal plus the switch to HEROES.
        Do("click School(Clone)");
        Do("wait 3");
        // Returns the live player object rather than a snapshot, so callers read coins and
        // crystals as they change.
        return ManagerGame.Instance.Player;
    }

    /// <summary>
    /// True if any live object with that name is active in the hierarchy, so an inactive duplicate
    /// cannot hide an active one. An unknown name gives false.
    /// </summary>
    internal static bool Active(string name)
    {
        return EngineHost.LiveObjects().Any(g => g.name == name && g.activeInHierarchy);
    }

    [Fact]
    public void FirstLaunchGoesThroughTheQuizAndLaterLaunchesAndGamesReturnToTheHeroes()
    {
        GameRun.NewPlayer();
        GameRun.Launch();
        Do("wait 4");
        Assert.Equal(AppScene.QUIZ, ManagerApp.currentSceneID);
        Assert.Contains("\"School of Magic\"", GameRun.Screen("panelQuiz"));
        // On the quiz neither the tab bar nor the top currency bar is shown.
        Assert.False(Active("panelTabs") || Active("panelUpper"));

        Do("click School(Clone)");
        Do("wait 0.5");
        // Half a second after the click, the quiz already shows the chosen school's hero, before
        // the scene changes.
        Assert.Contains("Image_Char: [harry]", GameRun.Screen("panelQuiz"));
        Do("wait 2");
        Assert.Equal(AppScene.HEROES, ManagerApp.currentSceneID);
        // The second Launch below reuses this saved player and reaches HEROES with no quiz once
        // this flag is 1.
        Assert.Equal(1, PlayerPrefs.GetInt("IsQuizCompleted"));
        Assert.Contains("<ItemChar_harry>", GameRun.Screen("panelChars"));
        // A new player who finishes the quiz holds 150 coins, which later tests use as the base
        // for their price arithmetic.
        Assert.Contains("Text_CoinsValue: \"150\"", GameRun.Screen("panelUpper"));

        GameRun.Launch();
        Do("wait 4.5");
        Assert.Equal(AppScene.HEROES, ManagerApp.currentSceneID);
        Assert.False(Active("panelQuiz"));

        Do("click GO_Play");
        Do("wait 2");
        // The end of a round is triggered by calling CloseDoorsLoadMenu directly rather than by
        // playing the game. The menu must then come back to the heroes panel with the splash gone.
        DoorsGlobal.Instance.CloseDoorsLoadMenu();
        Do("wait 1");
        Assert.Equal(AppScene.HEROES, ManagerApp.currentSceneID);
        Assert.True(Active("panelChars") && !Active("panelSplash"));
    }

    [Fact]
    public void EachSchoolOfTheQuizStartsWithItsOwnHeroPlayable()
    {
        // A set is used so that the final count of 4 proves the four schools give four different
        // default heroes.
        var heroes = new System.Collections.Generic.HashSet<Chars>();
        for (int i = 0; i < 4; ++i)
        {
            GameRun.NewPlayer();
            GameRun.Launch();
            Do("wait 4");
            Do("click School(Clone)#" + i);
            Do("wait 3");
            // Quiz card i is matched to school ID i + 1, so the first card corresponds to Schools
            // value 1.
            Chars hero = ManagerGame.Instance.GetSchoolByID((Schools)(i + 1)).DefaultCharID;
            Assert.Equal(hero, ManagerGame.Instance.Player.CharID);
            Assert.Contains("<ItemChar_" + hero + ">", GameRun.Screen("panelChars"));
            Assert.Contains("\"PLAY\"", GameRun.Screen("GO_BuyButtons"));
            heroes.Add(hero);
        }
        Assert.Equal(4, heroes.Count);
    }

    [Fact]
    public void TabsSwapTheScreenBehindTheDoors()
    {
        ToHeroes();
        Do("click Tab_LOCATIONS");
        // The tab change runs through the doors. Right after the click they are in ACTION and the
        // old panel is still shown. By about 0.4 s they are CLOSED and the panels have swapped. By
        // about 0.9 s they are OPENED again.
        Assert.Equal(DoorState.ACTION, DoorsMenu.Instance.doorState);
        Do("wait 0.2");
        Assert.True(Active("panelChars"));
        Do("wait 0.2");
        Assert.Equal(DoorState.CLOSED, DoorsMenu.Instance.doorState);
        Assert.True(Active("panelLocations") && !Active("panelChars"));
        // The canvas sorting order tracks the tab: 10 while locations are shown and 20 back on
        // heroes.
        Assert.Equal(10, GameObject.Find("Canvas").GetComponent<Canvas>().sortingOrder);
        Do("wait 0.5");
        Assert.Equal(DoorState.OPENED, DoorsMenu.Instance.doorState);
        Assert.Equal(0f, ManagerSounds.GetItemAudioSource("music").volume);
        Assert.Contains("Tab_LOCATIONS/Text_NameSelected", GameRun.Screen("panelTabs"));

        Do("click Tab_HEROES");
        Do("wait 1");
        Assert.True(Active("panelChars") && Active("panelTabs"));
        Assert.Equal(20, GameObject.Find("Canvas").GetComponent<Canvas>().sortingOrder);
    }

    [Fact]
    public void HeroCardsSelectByTheirStateAndAnOpenedHeroIsEquipped()
    {
        // Level 8 with hermione opened beforehand. The card count must equal the shop's character
        // list, so each shop entry gets exactly one card.
        ToHeroes(8, () => Shop.GetCharById(Chars.hermione).Open());
        Assert.Equal(ManagerGame.Instance.arrayCharsShop.Count, EngineHost.LiveObjects().Count(g => g.name == "ItemChar(Clone)"));
        Do("click ItemChar(Clone)#4");
        Do("wait 0.5");
        Assert.Contains("<ItemChar_harryquidditch>", GameRun.Screen("panelChars"));
        // A locked hero offers an unlock for its crystal price, read from the data instead of
        // being hard-coded.
        Assert.Contains("\"UNLOCK NOW " + Shop.GetCharById(Chars.harryquidditch).PriceInCrystals + "\"", GameRun.Screen("GO_BuyButtons"));
        Assert.Contains("TX_Selected: \"LOCKED\"", GameRun.Screen("ItemChar(Clone)#4"));
        // The fifth active pager dot uses the selected sprite, so the pager follows the selected
        // card index.
        Assert.Equal("pager_dot_selected", EngineHost.LiveObjects().Where(g => g.name == "Dot(Clone)" && g.activeInHierarchy).ElementAt(4).GetComponent<Image>().sprite.name);

        // Clicking card 6 leaves the preview on harryquidditch, and card 6 has no selection
        // marker.
        Do("click ItemChar(Clone)#6");
        Do("wait 0.5");
        Assert.Contains("<ItemChar_harryquidditch>", GameRun.Screen("panelChars"));
        Assert.DoesNotContain("GO_Selected", GameRun.Screen("ItemChar(Clone)#6"));

        // Card 1 is hermione, opened in setup, so clicking it equips her. This shows in the saved
        // CurrentChar, the heroes tab icon and the PLAY button.
        Do("click ItemChar(Clone)#1");
        Do("wait 0.5");
        Assert.Equal("hermione", PlayerPrefs.GetString("CurrentChar"));
        Assert.Contains("Tab_HEROES/Image_Icon: [hermione]", GameRun.Screen("panelTabs"));
        Assert.Contains("\"PLAY\"", GameRun.Screen("GO_BuyButtons"));
    }

    [Fact]
    public void WandsAndSpellsScreensSelectAndEquipAndGoBack()
    {
        // The hermione wand is opened in setup, so clicking its card equips it without a purchase.
        ToHeroes(1, () => Shop.GetWandById(Wands.hermione).Open());
        Do("click Button_Wands");
        Do("wait 1");
        Assert.Equal(AppScene.WANDS, ManagerApp.currentSceneID);
        Do("click ItemWand(Clone)#1");
        Do("wait 0.5");
        Assert.Equal("hermione", PlayerPrefs.GetString("CurrentWand"));
        Assert.Contains("<Wand_hermione>", GameRun.Screen("panelWands"));
        Do("click Button_Back");
        Do("wait 1");
        // Back on the heroes panel, the equipped wand's level reads 2.
        Assert.Contains("Text_WandLevel: \"2\"", GameRun.Screen("panelChars"));

        Do("click Button_Spells");
        Do("wait 1");
        Assert.Contains("Text_SpellName_LeftPart: \"Spark\"", GameRun.Screen("panelSpells"));
        Do("click ItemSpell(Clone)#1");
        Do("wait 0.5");
        Assert.Contains("Text_SpellName_LeftPart: \"Flame\"", GameRun.Screen("panelSpells"));
        Assert.Contains("<spell_core_s05>", GameRun.Screen("panelSpells"));
        // The saved spell ID is s04 while the core sprite shown is spell_core_s05. Both values are
        // asserted exactly as they are.
        Assert.Equal("s04", PlayerPrefs.GetString("CurrentSpell"));
    }

    [Fact]
    public void BuyingAWandWithCoinsOpensEquipsAndKeepsItAndTheTopBarFollows()
    {
        DataPlayer player = ToHeroes(2);
        Do("click Button_Wands");
        Do("wait 1");
        Do("click ItemWand(Clone)#1");
        Do("wait 0.5");
        DataWand wand = Shop.GetWandById(Wands.hermione);
        // The price comes from the wand data, and the expected balance is derived as 150 minus
        // that price.
        int price = wand.PriceInCoins;
        Assert.Contains("GO_BuyWithCoins/Text: \"" + price + "\"", GameRun.Screen("GO_BuyButtons"));
        Do("click GO_BuyWithCoins");
        Do("wait 0.5");
        Assert.Equal(150 - price, player.Coins);
        Assert.Contains("Text_CoinsValue: \"" + (150 - price) + "\"", GameRun.Screen("panelUpper"));
        Assert.Contains("\"PLAY\"", GameRun.Screen("GO_BuyButtons"));
        Assert.Contains("TX_Selected: \"SELECTED\"", GameRun.Screen("ItemWand(Clone)#1"));

        // Relaunching reloads from storage, so the opened state, equipped wand and coin balance
        // must all persist.
        GameRun.Launch();
        Assert.Equal(ProductStates.Opened, Shop.GetWandById(Wands.hermione).ProductState);
        Assert.Equal(Wands.hermione, ManagerGame.Instance.Player.WandID);
        Assert.Equal(150 - price, ManagerGame.Instance.Player.Coins);
    }

    [Fact]
    public void ShortOfMoneyShowsTheAlertsOrTheExchangeThatTurnsCrystalsIntoTheMissingCoins()
    {
        DataPlayer player = ToHeroes(8);
        Do("click ItemChar(Clone)#4");
        Do("wait 0.5");
        // The level-8 player cannot afford harryquidditch with crystals. The refusal shows a
        // message and sets the Alert flag on the crystal counter's animator. Both are gone after 2
        // seconds.
        Do("click GO_BuyWithCrystalsOnly");
        Assert.Contains("\"NOT ENOUGH CRYSTALS!\"", GameRun.Screen("GO_NotEnoughCurrency"));
        Assert.True(GameObject.Find("Text_CrystalsValue").GetComponent<Animator>().GetBool("Alert"));
        Do("wait 2");
        Assert.False(Active("GO_NotEnoughCurrency"));

        Do("click Tab_LOCATIONS");
        Do("wait 1");
        Do("click ItemLocation(Clone)#2");
        Do("wait 0.5");
        // Location 2 (Quidditch) costs more than the 150 coins held, and with too few crystals
        // only the not-enough-coins message appears.
        Do("click GO_BuyWithCoins");
        Assert.Contains("\"NOT ENOUGH COINS!\"", GameRun.Screen("GO_NotEnoughCurrency"));

        // With 5 more crystals the same click opens the exchange panel and does not buy yet; the
        // location stays Closed.
        player.AddCrystals(5);
        Do("click GO_BuyWithCoins");
        Assert.True(Active("Panel_BuyMissingCoins"));
        Assert.Equal(ProductStates.Closed, ManagerGame.Instance.GetLocationByID("Quidditch").ProductState);
        Do("click Button_BuyMissingCoins");
        Do("wait 0.5");
        // After the exchange the player holds 1 crystal and 0 coins. Only the shortfall was
        // converted, and every coin went to the location, which is now Opened.
        Assert.Equal(1, player.Crystals);
        Assert.Equal(0, player.Coins);
        Assert.Equal(ProductStates.Opened, ManagerGame.Instance.GetLocationByID("Quidditch").ProductState);
        Assert.False(Active("Panel_BuyMissingCoins"));
    }

    [Fact]
    public void UpgradeTakesItsPriceRaisesTheExtraLevelAndStepsTheTutorialOn()
    {
        // At level 3 the player holds 300 coins. Tutorial step 2 shows the forced upgrade hint,
        // and before any upgrade the extra health bar matches the main one.
        DataPlayer player = ToHeroes(3, () => PlayerPrefs.SetInt("UpgradeTutorial", 2));
        Assert.Equal(300, player.Coins);
        Assert.True(Active("SC_ForceToUpgrade"));
        PanelProgresBar health = Object.FindObjectsOfType<PanelProgresBar>().First(b => b.name == "Panel_ProgresBar_Health");
        Assert.Equal(health.Progress_Main.sizeDelta.x, health.Progress_Extra.sizeDelta.x);

        Do("click Button_Upgrade");
        // The first upgrade costs 30 and raises harry's extra level to 1. The next price shows as
        // 35, the extra bar grows past the main bar, and the tutorial moves to 4.
        Assert.Equal(270, player.Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("Char_levelAdditional_harry"));
        Assert.Contains("TX_Price: \"35\"", GameRun.Screen("Panel_CharStats"));
        Assert.True(health.Progress_Extra.sizeDelta.x > health.Progress_Main.sizeDelta.x);
        Assert.Equal(4, PlayerPrefs.GetInt("UpgradeTutorial"));

        Do("click Button_Upgrade");
        Do("wait 0.5");
        // The second upgrade takes the 35 shown, and tutorial step 5 swaps the hint over to the
        // upgrade-others prompt.
        Assert.Equal(235, player.Coins);
        Assert.Equal(5, PlayerPrefs.GetInt("UpgradeTutorial"));
        Assert.True(Active("SC_ForceToUpgradeOthers") && !Active("SC_ForceToUpgrade"));
        Do("click Button_Upgrade");
        Do("click Button_Upgrade");
        Assert.Equal(3, Shop.Character.LevelAdditional);
        // After two more clicks the extra level reads 3 and the balance is 194, 41 below 235.
        Assert.Equal(194, player.Coins);
    }

    [Fact]
    public void UpgradeButtonHidesAtTheTopLevelAndForAClosedHero()
    {
        ToHeroes(2);
        DataChar harry = Shop.Character;
        while (harry.Level + harry.LevelAdditional < ManagerGame.Instance._arrayLevels.Count) harry.Upgrade();
        Do("click ItemChar(Clone)#2");
        Do("wait 0.5");
        // Card 2 shows the button. Card 0 is expected to be the maxed hero and card 1 a closed
        // one, and both hide it.
        Assert.True(Active("Button_Upgrade"));
        Do("click ItemChar(Clone)#0");
        Do("wait 0.5");
        Assert.False(Active("Button_Upgrade"));
        Do("click ItemChar(Clone)#1");
        Do("wait 0.5");
        Assert.False(Active("Button_Upgrade"));
    }

    [Fact]
    public void ADragHeldStillBeforeTheFingerLiftsSnapsTheCardsBackOntoAnItem()
    {
        ToHeroes();
        // Only the active scroll is used, since other panels keep inactive ScrollItemsNew
        // instances. OnItemSnapped is static, so the counting hook remains assigned after this
        // test.
        RectTransform content = Object.FindObjectsOfType<ScrollItemsNew>().First(s => s.gameObject.activeInHierarchy).TR_Content;
        float rest = content.anchoredPosition.x;
        int snaps = 0;
        ScrollItemsNew.OnItemSnapped = () => snaps++;
        Do("wait 0.5");
        // An untouched scroll reports no snaps.
        Assert.Equal(0, snaps);
        Do("down UI_ScrollItems");
        Do("wait 0.1");
        // The content is shifted 100 units while the pointer is down, then held still for 0.5 s
        // before release. After release it must settle back to its rest position within one
        // decimal place.
        content.anchoredPosition += new Vector2(100, 0);
        Do("wait 0.5");
        Do("up UI_ScrollItems");
        Do("wait 1");
        Assert.Equal(rest, content.anchoredPosition.x, 1);
        Assert.True(snaps > 0);
    }

    [Fact]
    public void LocationsTabListsTheLocationsAndABoughtOneBecomesCurrent()
    {
        DataPlayer player = ToHeroes(3);
        Do("click Tab_LOCATIONS");
        Do("wait 1");
        // Every entry in arrayLocations gets exactly one active card.
        Assert.Equal(ManagerGame.Instance.arrayLocations.Count, EngineHost.LiveObjects().Count(g => g.name == "ItemLocation(Clone)" && g.activeInHierarchy));
        Do("click ItemLocation(Clone)#1");
        Do("wait 0.5");
        Assert.Contains("Text_LocationName: \"Station\"", GameRun.Screen("panelLocations"));
        Assert.Equal("Station", Shop.SelectedLocation.LocationID);
        Do("click GO_BuyWithCoins");
        // Station costs exactly the 300 coins a level-3 player holds. Buying it also makes it the
        // current location and hides the coin button.
        Assert.Equal(0, player.Coins);
        Assert.Equal("Station", PlayerPrefs.GetString("CurrentLocation"));
        Assert.Contains("Tab_LOCATIONS/Image_Icon: [Station]", GameRun.Screen("panelTabs"));
        Assert.False(Active("GO_BuyWithCoins"));

        // Both locations are opened now, so a click switches Shop.Location at once, without a
        // wait.
        Do("click ItemLocation(Clone)#0");
        Assert.Equal("School", Shop.Location.LocationID);
        Do("click ItemLocation(Clone)#1");
        Assert.Equal("Station", Shop.Location.LocationID);
    }

    [Fact]
    public void AClosedLocationAboveThePlayersLevelOffersOnlyItsCrystalUnlock()
    {
        ToHeroes(5);
        Do("click Tab_LOCATIONS");
        Do("wait 1");
        Do("click ItemLocation(Clone)#3");
        Do("wait 0.5");
        Assert.Contains("Text_LocationName: \"Jungle\"", GameRun.Screen("panelLocations"));
        // At level 5 the Jungle card offers no coin purchase, only a crystal unlock for 14.
        Assert.False(Active("GO_BuyWithCoins"));
        Assert.Contains("GO_BuyWithCrystals/Text: \"14\"", GameRun.Screen("panelLocations"));
    }
}
