/*
 * Checks a new player's first launch: the shipped game data loads, the starting player is saved, a
 * second launch keeps that player, and boot runs through the splash into the menu.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BootTests
{
    [Fact]
    public void NewPlayerGetsTheShippedDataAndASecondStartKeepsIt()
    {
        GameRun.NewPlayer();
        GameRun.Launch();
        ManagerGame game = ManagerGame.Instance;
        Assert.NotEmpty(game.arrayCharsShop);
        Assert.NotEmpty(game.arrayWands);
        Assert.NotEmpty(game.arraySpells);
        Assert.NotEmpty(game.arrayChests);
        // Expects one location for each BaseBackground subclass in the game assembly, so a
        // background type without location data fails here.
        Assert.Equal(typeof(ManagerGame).Assembly.GetTypes().Count(t => t.IsSubclassOf(typeof(BaseBackground))), game.arrayLocations.Count);
        DataPlayer player = game.Player;
        // A new player starts with 150 coins at level 1, and the owned character, wand and spell
        // are saved as Opened.
        Assert.Equal(150, player.Coins);
        Assert.Equal(1, player.Level);
        Assert.Equal(ProductStates.Opened.ToString(), PlayerPrefs.GetString("Char_" + player.CharID));
        Assert.Equal(ProductStates.Opened.ToString(), PlayerPrefs.GetString("Wand_" + player.WandID));
        Assert.Equal(ProductStates.Opened.ToString(), PlayerPrefs.GetString("Spell_" + player.SpellID));

        player.AddCoins(40);
        GameRun.Launch();
        // The 40 added coins must survive the relaunch: 150 + 40 = 190, read back from the save.
        Assert.Equal(190, ManagerGame.Instance.Player.Coins);
        Assert.Equal(player.CharID, ManagerGame.Instance.Player.CharID);
    }

    [Fact]
    public void BootLoadsTheMenuAndTheSplashEndsThroughItsClip()
    {
        GameRun.NewPlayer();
        GameRun.Launch();
        Text percent = Object.FindObjectOfType<MainLoader>().Text_Percent;
        // Half a second is enough for the boot scene to load the menu.
        EngineHost.Run(0.5f);
        Assert.Equal(Scenes.MainMenu, SceneManager.GetActiveScene().name);
        Assert.Equal("Loading Complete", percent.text);
        Assert.NotNull(PanelsManager.Instance);

        // Four more seconds let the splash clip end; the splash is then missing or inactive, and
        // the app is on the quiz screen.
        EngineHost.Run(4f);
        Assert.False(GameObject.Find("panelSplash") != null && GameObject.Find("panelSplash").activeSelf);
        Assert.Equal(AppScene.QUIZ, ManagerApp.currentSceneID);
    }
}
