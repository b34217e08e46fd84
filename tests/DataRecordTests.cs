/*
 * Builds a data file with the editor-side record classes, writes it into the new player's folder
 * and launches, checking that each edited value reaches the loaded game data. Most records replace
 * only the first entry of their list in the shipped Data resource and keep the rest. Boosts and
 * the two parameter records are replaced whole.
 */
using System.Collections.Generic;
using System.IO;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class DataRecordTests
{
    /// <summary>
    /// Copies list into a new array with its first item swapped for first; for an empty list the
    /// result holds first alone.
    /// </summary>
    static JSONNode FirstReplaced(JSONNode list, JSONNode first)
    {
        JSONArray array = new JSONArray();
        array.Add(first);
        for (int i = 1; i < list.Count; i++) array.Add(list[i]);
        return array;
    }

    [Fact]
    public void RecordsMadeWithTheEditorClassesLoad()
    {
        // The launch reads the data file from this player's folder, where it is written below.
        string dir = GameRun.NewPlayer();
        JSONNode data = JSON.Parse(((TextAsset)Resources.Load("Data/Data")).text);

        // Level 1, with time 42 and enemy multiplier 1.5, as the asserts read back.
        DataLevelEdit level = DataLevelEdit.Create(1, 42, 3f, 1f, 1.5f);
        level.AddChest(Chests.GOLD, 0.4f);
        data["Levels"] = FirstReplaced(data["Levels"], level.GetJSON());
        JSONArray boosts = new JSONArray();
        // All four boosts cost 77, so the X2 boost read back below must show that price.
        foreach (Boosts id in new[] { Boosts.BONUSX2, Boosts.BIGWAND, Boosts.SHIELD, Boosts.POWERSHOT })
            boosts.Add(DataBoostEditor.Create(id, "Boost " + id, 77).GetJSON());
        data["Boosts"] = boosts;
        data["Wands"] = FirstReplaced(data["Wands"], DataWandEditor.Create("Edited", 1, 5, 6, Wands.harry, WandStatsType.Stat2).GetJSON());
        data["HeroesStats"] = FirstReplaced(data["HeroesStats"], new DataHeroStatsEdit { charStatsType = CharStatsType.Hero_Stat1, health = 321, mana = 12, costGold = 3 }.GetJSON());
        data["EnemiesStats"] = FirstReplaced(data["EnemiesStats"], new DataEnemyStatsEdit { charStatsType = CharStatsType.Enemy_Stat1, healthMin = 11, healthMax = 22, damageMax = 3, intervalMin = 1, intervalMax = 2, moveSpeed = 1 }.GetJSON());
        data["SpellsStats"] = FirstReplaced(data["SpellsStats"], new DataSpellStatsEdit { spellStatsType = SpellStatsType.Stat1, damageMin = 7, damageMax = 9, costGold = 4 }.GetJSON());
        data["WandsStats"] = FirstReplaced(data["WandsStats"], new DataWandStatsEdit { wandStatsType = WandStatsType.Stat1, manaRegen = 2.5f, costGold = 4 }.GetJSON());
        data["Schools"] = FirstReplaced(data["Schools"], DataSchoolEdit.Create(Schools.SCHOOL_1, Chars.harry, "Edited school").GetJSON());
        data["GameParams"] = new DataGameParamsEdit { minionHit = 1, minionKillMin = 2, minionKillMax = 3, bossHit = 4, bossKillMin = 5, bossKillMax = 6, reviveCoins = 33 }.GetJSON();
        DataGameStatsEdit stats = new DataGameStatsEdit { flyingSpeed = 9, MaxPlayerHealth = 500, arrayCharStatsMultiplier = new List<float>(), arrayCharCostsMultiplier = new List<float>(), arrayCharUpgradeCostsMultiplier = new List<float>() };
        // Sixty entries per multiplier list, with entry i set to 1 + 0.5i, so entry 5 reads 3.5
        // below.
        for (int i = 0; i < 60; i++)
        {
            stats.arrayCharStatsMultiplier.Add(1 + i * 0.5f);
            stats.arrayCharCostsMultiplier.Add(1);
            stats.arrayCharUpgradeCostsMultiplier.Add(1);
        }
        data["GameStats"] = stats.GetJSON();
        File.WriteAllText(Path.Combine(dir, "DataGame.txt"), data.ToString());

        GameRun.Launch();
        ManagerGame game = ManagerGame.Instance;
        Assert.Equal(42, game._arrayLevels[0].Time);
        Assert.Equal(1.5f, game._arrayLevels[0].EnemyMultiplier);
        Assert.Equal(Chests.GOLD, game._arrayLevels[0].ArrayDataChest[0].ChestID);
        Assert.Equal(77, game.Player.GetBoostByID(Boosts.X2).PriceInCoins);
        Assert.Equal("Edited", game.GetWandByID(Wands.harry).Name);
        Assert.Equal(321, game.arrayDataHeroStats[0].health);
        Assert.Equal(22, game.arrayDataEnemyStats[0].healthMax);
        Assert.Equal(9, game.arrayDataSpellStats[0].damageMax);
        Assert.Equal(2.5f, game.arrayDataWandStats[0].manaRegen);
        Assert.Equal(33, game.ReviveCoins);
        Assert.Equal(9, game.GameStats.flyingSpeed);
        Assert.Equal(3.5f, game.GameStats.arrayCharStatsMultiplier[5]);
    }
}
