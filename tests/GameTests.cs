/*
 * Plays the game scene through the simulated engine. Play starts a fresh player, fixes the random
 * seed, sets tutorial, location, level and wand, and walks from the menu into the game. Tests then
 * give input with pointer and button commands, step frames, and fire spells directly through Bolt.
 * Assertions read the scene's live lists and fields, saved prefs and rendered screen text.
 * ShootDown and most frame loops stop at a frame limit, so a missing kill fails an assertion
 * instead of hanging.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests
{
    /// <summary>A new player taps Play on the menu; the game scene loads and the player walks in.</summary>
    internal static SceneGame Play(bool tutorialDone = true, string location = "School", int level = 0, Wands wand = Wands.harry)
    {
        GameRun.NewPlayer();
        GameRun.Launch();
        // A fixed seed makes each run draw the same random values.
        Random.InitState(4);
        PlayerPrefs.SetInt("TutorialDone", tutorialDone ? 1 : 0);
        ManagerGame.Instance.Player.WandID = wand;
        ManagerGame.Instance.SetCurrentLocation(location);
        // A level of 0 keeps the new player's own level.
        if (level > 0) ManagerGame.Instance.CurrentLevel.SetNewLevel(level);
        EngineHost.Run(0.5f);
        // Closing the doors loads the game; the two seconds that follow let the scene load.
        DoorsGlobal.Instance.CloseDoorsLoadGame();
        EngineHost.Run(2f);
        return SceneGame.Instance;
    }

    internal static void Do(string command)
    {
        // Split on spaces, so no argument can contain a space.
        PlayerLoop.Execute(command.Split(' '), TextWriter.Null);
    }

    /// <summary>Aims at the enemy and holds the touch until it falls, as a player would.</summary>
    internal static void ShootDown(ItemEnemyNew enemy)
    {
        // The pointer is the enemy's centre in screen space; it is set again every frame because
        // the enemy moves.
        EngineHost.SetPointer(Camera.main.WorldToScreenPoint(enemy.Point_Center.position));
        Do("down Button_Attack");
        // Stops after 600 frames or as soon as the enemy is no longer IDLE.
        for (int i = 0; i < 600 && enemy.charState == CharState.IDLE; i++)
        {
            EngineHost.SetPointer(Camera.main.WorldToScreenPoint(enemy.Point_Center.position));
            EngineHost.Step();
        }
        Do("up Button_Attack");
    }

    /// <summary>One bolt of the player's spell, fired from just beside the point at it (touch 0).</summary>
    internal static void Bolt(Vector3 at, float power)
    {
        // Fired from 0.3 units left of the target; the Step advances one frame so the hit is
        // resolved before returning.
        ItemPlayer.Instance._itemSpell.Shoot(0f, at - new Vector3(0.3f, 0f, 0f), power, 1, false, 0);
        EngineHost.Step();
    }

    [Fact]
    public void PlayLoadsTheGameAndHomeGoesBackToTheMenu()
    {
        Play();
        Assert.Equal(Scenes.Game, SceneManager.GetActiveScene().name);
        Assert.Equal(AppScene.GAME, ManagerApp.currentSceneID);
        Assert.False(DoorsGlobal.Instance.CG_Doors.gameObject.activeSelf);
        Assert.Equal(GameState.GAME, SceneGame.gameState);

        // Taps the finish screen's Home handler; one second later the menu is back on the heroes
        // screen.
        Do("tap SceneFinish.Trigger_ButtonClick_Home");
        EngineHost.Run(1f);
        Assert.Equal(Scenes.MainMenu, SceneManager.GetActiveScene().name);
        Assert.Equal(AppScene.HEROES, ManagerApp.currentSceneID);
    }

    [Fact]
    public void TheFirstGameIsTheTutorialWhoseKillStartsTheRealGame()
    {
        SceneGame game = Play(tutorialDone: false);
        Assert.True(game.tutorialMode);
        Assert.Contains("TAP AND HOLD TO SHOOT", GameRun.Screen("Game_Tutorial"));
        // Single asserts that the tutorial has exactly one enemy.
        ShootDown(Assert.Single(game._arrayItemEnemy));
        EngineHost.Run(0.5f);
        Assert.Contains("GOOD JOB", GameRun.Screen("Game_Tutorial"));
        // The kill alone marks the tutorial done in the saved prefs.
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialDone"));

        // Two more seconds end the tutorial and start level 1 with one new enemy standing.
        EngineHost.Run(2f);
        Assert.False(game.tutorialMode);
        Assert.False(game.Game_Tutorial.gameObject.activeSelf);
        Assert.Contains("Text_Level: \"1\"", GameRun.Screen("Panel_Level"));
        Assert.Equal(CharState.IDLE, Assert.Single(game._arrayItemEnemy).charState);
    }

    [Fact]
    public void AFingerHeldFromTheTutorialIntoTheRunShootsAgainOncePressedAndItsKillCounts()
    {
        SceneGame game = Play(tutorialDone: false);
        ItemEnemyNew enemy = Assert.Single(game._arrayItemEnemy);
        Do("down Button_Attack");
        // Keeps the touch down for at least 300 frames and until the tutorial ends, at most 600,
        // aiming at any enemy still standing.
        for (int i = 0; i < 600 && (game.tutorialMode || i < 300); i++)
        {
            enemy = game._arrayItemEnemy.FirstOrDefault(e => e.charState == CharState.IDLE) ?? enemy;
            EngineHost.SetPointer(Camera.main.WorldToScreenPoint(enemy.Point_Center.position));
            EngineHost.Step();
        }
        Assert.False(game.tutorialMode);
        // The held finger has not killed the new enemy.
        Assert.Equal(CharState.IDLE, enemy.charState);

        Do("up Button_Attack");
        // A fresh press fires again, and that kill counts for a score of 1.
        ShootDown(enemy);
        EngineHost.Run(1f);
        Assert.Equal(1, ManagerGame.Instance.Player.CurrentScore);
        Assert.DoesNotContain(enemy, game._arrayItemEnemy);
    }

    [Fact]
    public void AimedShotsKillEnemiesForCoinsTheTaskAndTheScore()
    {
        SceneGame game = Play();
        DataPlayer player = ManagerGame.Instance.Player;
        int coins = player.Coins;
        ItemEnemyNew enemy = game._arrayItemEnemy[0];
        ShootDown(enemy);
        EngineHost.Run(2f);
        Assert.True(player.Coins > coins);
        Assert.Contains("Text_Value: \"" + player.Coins + "\"", GameRun.Screen("Panel_Coins"));
        Assert.Equal(1, player.CurrentScore);
        Assert.Equal(1, PlayerPrefs.GetInt("BestScore"));
        // The task counts only kills of its own enemy type, so the expected count is 1 or 0
        // depending on the enemy shot.
        int kills = enemy.dataChar.CharID == ManagerGame.Instance.CurrentLocation.DataLiveTask.EnemyID ? 1 : 0;
        Assert.Contains(kills + " / 10", GameRun.Screen("Panel_Task"));
    }

    [Fact]
    public void HeldShotsRunTheManaLowThenFollowTheWandsRefillWhichABetterWandRaises()
    {
        int ShotsOnceLow(Wands wand)
        {
            // Holds fire at a point high above for 8 s to drain mana below one shot's cost, then
            // counts the frames out of the next 300 where mana fell, one per shot.
            PanelPlayerMana mana = Play(wand: wand).itemPlayer.Panel_PlayerMana;
            EngineHost.SetPointer(Camera.main.WorldToScreenPoint(new Vector3(0f, 20f, 0f)));
            Do("down Button_Attack");
            EngineHost.Run(8f);
            Assert.True(mana.manaValue < 8f);
            int shots = 0;
            for (int i = 0; i < 300; i++)
            {
                float before = mana.manaValue;
                EngineHost.Step();
                if (mana.manaValue < before) shots++;
            }
            return shots;
        }
        // A shot of the first spell costs 8; in 5 s the first wand refills 50 mana, a level-6 wand 90.
        Assert.InRange(ShotsOnceLow(Wands.harry), 6, 7);
        // Taking 300 frames as the 5 s in the comment above, 90 mana at 8 per shot is 11.25, so 11
        // or 12 shots depending on what was left over; the first wand's 50 gives 6.25, hence 6 to
        // 7.
        Assert.InRange(ShotsOnceLow(Wands.luna), 11, 12);
    }

    [Fact]
    public void AnEnemyBulletCostsTheWandsShieldInManaWhileItIsCoveredElseHealth()
    {
        SceneGame game = Play();
        ItemPlayer player = game.itemPlayer;
        ItemSpell enemySpell = game._arrayItemEnemy[0]._itemSpell;
        // Fired from just beside the player so the next Step lands the hit.
        Vector3 at = player.Point_Center.position + new Vector3(0.3f, 0f, 0f);
        Assert.Contains("Icon_Shield_Active: [shield_active]", GameRun.Screen("Panel_PlayerStats"));
        enemySpell.Shoot(180f, at, 10f);
        EngineHost.Step();
        // The first wand's shield costs 40 of the full 100.
        Assert.Equal(60f, player.Panel_PlayerMana.manaValue);
        Assert.Equal(player.healthMax, player.healthValue);

        // 39 is below the shield's cost of 40, so the shield cannot cover the hit and the 10
        // damage goes to health.
        player.Panel_PlayerMana.manaValue = 39f;
        enemySpell.Shoot(180f, at, 10f);
        EngineHost.Step();
        Assert.Equal(player.healthMax - 10f, player.healthValue);
        Assert.Contains("Icon_Shield_Passive: [shield_passive]", GameRun.Screen("Panel_PlayerStats"));
    }

    [Fact]
    public void ALevelWhoseTimeIsUpWithItsEnemiesDownLevelsUpAndPlayGoesOn()
    {
        SceneGame game = Play();
        // For at most 3600 frames, shoots any standing enemy until the level's time is up and its
        // enemies are down.
        for (int i = 0; i < 3600 && !game.levelUpped; i++)
        {
            ItemEnemyNew enemy = game._arrayItemEnemy.FirstOrDefault(e => e.charState == CharState.IDLE);
            if (enemy != null) ShootDown(enemy);
            else EngineHost.Step();
        }
        Assert.True(game.levelUpped);
        Assert.Equal(2, ManagerGame.Instance.Player.Level);
        // The next spawn follows the new level's pace.
        FieldInfo spawn = typeof(SceneGame).GetField("_nextEnemySpawnTime", BindingFlags.NonPublic | BindingFlags.Instance);
        Assert.Equal(ManagerGame.Instance.GetDataLevel(2).EnemyStartInterval, (float)spawn.GetValue(game));
        Assert.Contains("LEVEL 2", GameRun.Screen("Panel_LevelUp"));
        Assert.Contains("Text_Level: \"2\"", GameRun.Screen("Panel_Level"));

        // Four seconds later the game is running again with enemies on the field.
        EngineHost.Run(4f);
        Assert.Equal(GameState.GAME, SceneGame.gameState);
        Assert.NotEmpty(game._arrayItemEnemy);
    }

    [Fact]
    public void EveryLocationLoadsItsBackgroundThatMoves()
    {
        foreach (string id in new[] { "Evil", "Halloween", "Jungle", "Quidditch", "School", "Sea", "Snow", "Station", "Swamp", "YardNight" })
        {
            SceneGame game = Play(location: id);
            // The id plus "Background" names the background class the game must create.
            Assert.Equal(id + "Background", game.background.GetType().Name);
            Transform tile = game.background.arrayParalaxRows[0].arrayBackgrounds[0].transform;
            float x = tile.position.x;
            EngineHost.Run(0.2f);
            // Tiles scroll left, so x must drop within 0.2 s.
            Assert.True(tile.position.x < x, id);
        }
    }

    [Fact]
    public void StandingStillThePlayerIsShotDownAndTheFinishScreenOpens()
    {
        SceneGame game = Play();
        // Up to 7200 frames with no input, or until the game reaches FINISH.
        for (int i = 0; i < 7200 && SceneGame.gameState != GameState.FINISH; i++) EngineHost.Step();
        Assert.Equal(GameState.FINISH, SceneGame.gameState);
        Assert.Equal(0, game.itemPlayer.healthValue);
        Assert.True(game.sceneFinish.GO_Content.activeSelf);
        Assert.Contains("REVIVE FOR  50", GameRun.Screen("SceneFinish"));
    }

    [Fact]
    public void EnemiesComeFromTheTowersSoonerAsTheLevelGoesOn()
    {
        SceneGame game = Play();
        DataLevel level = game._currentDataLevel;
        List<float> times = new List<float> { 0f };
        // Records the level time at each of the first three spawns, counting from 0; lineScale
        // times the level's Time gives the time elapsed.
        while (times.Count < 4)
        {
            int count = game._arrayItemEnemy.Count;
            EngineHost.Step();
            if (game._arrayItemEnemy.Count == count) continue;
            times.Add(game.lineScale * level.Time);
            // Each new enemy appears about 8 units from the centre, on either side.
            Assert.InRange(Mathf.Abs(game._arrayItemEnemy.Last().transform.position.x), 7.9f, 8.1f);
        }
        for (int i = 1; i < times.Count; i++)
        {
            // The gap shrinks linearly from the start interval at time 0 toward the end interval
            // at level.Time, taken at the previous spawn. For example, start 3, end 1, Time 40 and
            // a previous spawn at 10 give 3 - 2 * 10 / 40 = 2.5.
            float expected = level.EnemyStartInterval - (level.EnemyStartInterval - level.EnemyEndInterval) * times[i - 1] / level.Time;
            Assert.InRange(times[i] - times[i - 1], expected - 0.02f, expected + 0.02f);
        }
        Assert.True(times[3] - times[2] < times[1] - times[0]);
    }

    [Fact]
    public void HeadShotsAndExactlyLethalHitsKill()
    {
        SceneGame game = Play();
        ItemEnemyNew first = game._arrayItemEnemy[0];
        // A power of 1000 aimed at the head bone.
        Bolt(first._itemChar.transform.Find("Head").position, 1000f);
        Assert.Equal(CharState.DYING, first.charState);
        EngineHost.Run(0.6f);
        Assert.DoesNotContain(first, game._arrayItemEnemy);
        Assert.Equal(1, ManagerGame.Instance.Player.CurrentScore);

        // Three seconds bring the next enemy, the only one standing.
        EngineHost.Run(3f);
        ItemEnemyNew second = Assert.Single(game._arrayItemEnemy);
        // Power equal to full health must kill outright.
        Bolt(second.Point_Center.position, second.Panel_HealthBar.healthMax);
        Assert.Equal(CharState.DYING, second.charState);
    }

    [Fact]
    public void TwoKillsFromOneTouchShowTheDoubleBannerWhoseClipPaysTheBonus()
    {
        SceneGame game = Play();
        EngineHost.Run(3f);
        Assert.Equal(2, game._arrayItemEnemy.Count);
        // One touch stays down through both bolts, so both kills belong to it.
        EngineHost.SetPointer(Vector2.zero);
        Do("down Button_Attack");
        // Iterates over a copy, since the bolts may change the live list.
        foreach (ItemEnemyNew enemy in game._arrayItemEnemy.ToArray()) Bolt(enemy.Point_Center.position, 1000f);
        int coins = ManagerGame.Instance.Player.Coins;
        Assert.Equal(1, game.countLethalKills);
        Assert.Equal(1, game.countDoubleKills);
        Assert.Contains("Combo_Double0", GameRun.Screen("ControllerCombo"));

        // After 1.2 s the banner is gone and its bonus coins have been paid.
        EngineHost.Run(1.2f);
        Assert.Equal(coins + game.countComboCoins, ManagerGame.Instance.Player.Coins);
        Assert.DoesNotContain("Combo_", GameRun.Screen("ControllerCombo"));
    }

    [Fact]
    public void TheLevelLineReachesItsChestWhichGoesToTheHeldChests()
    {
        SceneGame game = Play();
        DataLineChest chest = game._currentDataLevel.ArrayDataChest[0];
        while (game.lineScale < chest.Percent) EngineHost.Step();
        Assert.True(chest.ChestTaken);
        // The key holds the chest's percent as a whole number; for example, 0.5 gives
        // ChestTaken_50.
        Assert.Equal(1, PlayerPrefs.GetInt("ChestTaken_" + (int)(chest.Percent * 100)));
        Assert.Equal(1, ManagerGame.Instance.Player.GetWonChestsCount());
        Assert.Contains("Text_Count: \"0\"", GameRun.Screen("Panel_Chests"));

        // After 3.5 s the held-chest counter shows the chest, and the level bar has moved on to
        // chest index 1.
        EngineHost.Run(3.5f);
        Assert.Contains("Text_Count: \"1\"", GameRun.Screen("Panel_Chests"));
        Assert.Equal(1, game.Panel_Level.CurrentChestIndex);
    }

    [Fact]
    public void AFinishedTaskSendsItsChestToTheHeldChests()
    {
        SceneGame game = Play();
        DataTaskLive task = ManagerGame.Instance.CurrentLocation.DataLiveTask;
        // Sets the saved count one short of the goal and reloads the task, so one more kill of its
        // enemy type finishes it.
        PlayerPrefs.SetInt("Task_School_EnemyCount", task.EnemyTotalCount - 1);
        task.UpdateData("School");
        for (int i = 0; i < 3600 && task.State != TaskState.FINISHED; i++)
        {
            ItemEnemyNew enemy = game._arrayItemEnemy.FirstOrDefault(e => e.charState == CharState.IDLE && e.dataChar.CharID == task.EnemyID);
            if (enemy != null) Bolt(enemy.Point_Center.position, 1000f);
            else EngineHost.Step();
        }
        Assert.Equal(TaskState.FINISHED, task.State);
        Assert.Equal(1, ManagerGame.Instance.Player.GetWonChestsCount());
        EngineHost.Run(1.5f);
        Assert.True(game.Panel_Task.GO_BackInDone.activeSelf);
        Assert.Contains("Text_Count: \"1\"", GameRun.Screen("Panel_Chests"));
    }

    [Fact]
    public void LevelsPastTheLastInTheDataKeepItsEnemyPaceAndStrength()
    {
        // Level 51 lies past level 50, taken here as the last in the data, so its pace and
        // strength must match level 50's.
        SceneGame game = Play(level: 51);
        DataLevel last = ManagerGame.Instance.GetDataLevel(50);
        Assert.Equal(51, game._currentDataLevel.Level);
        Assert.Equal(last.EnemyStartInterval, game._currentDataLevel.EnemyStartInterval);
        Assert.Equal(last.EnemyEndInterval, game._currentDataLevel.EnemyEndInterval);
        Assert.Equal(last.EnemyMultiplier, game._currentDataLevel.EnemyMultiplier);
        Assert.InRange(game._arrayItemEnemy.Count, 1, 2);
        Assert.True(game._arrayItemEnemy[0].Panel_HealthBar.healthMax > 0);
    }

    [Fact]
    public void TheAttackButtonHiddenWhileHeldTakesTheFirstPressOnceShownAgain()
    {
        SceneGame game = Play();
        ButtonAttack button = game.Button_Attack;
        PanelPlayerMana mana = game.itemPlayer.Panel_PlayerMana;
        Vector3 scale = button.transform.localScale;
        EngineHost.SetPointer(Camera.main.WorldToScreenPoint(new Vector3(0f, 20f, 0f)));
        Do("down Button_Attack");
        EngineHost.Run(0.5f);
        // Hides the button while it is held, releases it while hidden, then shows it again; its
        // scale must be back at rest.
        button.Enable(false);
        Do("up Button_Attack");
        button.Enable(true);
        Assert.Equal(scale, button.transform.localScale);

        // Five seconds refill mana; the first press after the button shows again must fire and
        // enlarge it.
        EngineHost.Run(5f);
        Do("down Button_Attack");
        EngineHost.Run(0.5f);
        Assert.True(mana.manaValue < mana.manaMax);
        Assert.True(button.transform.localScale.x > scale.x);
    }

    [Fact]
    public void ACoinBurstCallsBackOnceAndASecondControllerLeavesTheLiveOnes()
    {
        SceneGame game = Play();
        int calls = 0;
        ControllerCoinParticles coins = ControllerCoinParticles.Instance;
        // SetCallback returns an iterator; MoveNext runs its body up to the first yield.
        coins.SetCallback(() => calls++).MoveNext();
        coins.Activate(Vector3.zero, 10);
        EngineHost.Run(4f);
        Assert.Equal(1, calls);

        // Second copies of the combo and coin controllers; after a Step the originals must still
        // do the work.
        Object.Instantiate(ControllerCombo.Instance.gameObject);
        Object.Instantiate(coins.gameObject);
        EngineHost.Step();
        Bolt(game._arrayItemEnemy[0].Point_Center.position, 1000f);
        Assert.Contains("Combo_Lethal0", GameRun.Screen("ControllerCombo"));
        Assert.NotEmpty(coins.arrayCoinPacks);

        // A second game scene object must leave the first one as SceneGame.Instance.
        Object.Instantiate(game.gameObject);
        EngineHost.Step();
        Assert.Same(game, SceneGame.Instance);
    }

    [Fact]
    public void AFrostHitFreezesTheEnemyWhoseFlashEndsWithTheFreeze()
    {
        SceneGame game = Play();
        ItemEnemyNew enemy = game._arrayItemEnemy[0];
        // A bolt of power 1, so only the freeze is tested.
        game.itemPlayer._itemSpell.hasFrost = true;
        Bolt(enemy.Point_Center.position, 1f);
        Assert.True(enemy.isFrozen);
        EngineHost.Run(1.5f);
        Assert.False(enemy.isFrozen);
        Assert.False(enemy.SR_Frost2.gameObject.activeSelf);
        // Another 0.3 s lets the frost flash fade to alpha 0.
        EngineHost.Run(0.3f);
        Assert.Equal(0f, enemy.SR_Frost2.color.a);
    }
}
