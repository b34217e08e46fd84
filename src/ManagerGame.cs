/*
 * Loads the game's content definitions from JSON and serves as the shared runtime access point for
 * them. On Awake, the first instance parses either a saved copy of the data or the bundled
 * resource into lists of stats, characters, wands, spells, locations, chests, levels and schools.
 * It then restores or creates the player, marks opened content and schedules location tasks. Other
 * code reaches this state through the static Instance and the lookup, purchase and reward methods,
 * all of which read lists built by InitContent. CheckAndReplace saves a newer document but
 * applies, through UpdateContent, only its stats, levels and game params.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using SimpleJSON;

public class ManagerGame : MonoBehaviour
{
    public static Action CallBackUpdateChestCount;
    /// <summary>
    /// Set only by the first Awake; later instances leave it unchanged.
    /// </summary>
    static ManagerGame _instance;

    /// <summary>
    /// Replaced in InitContent by either a loaded or a newly created player, so any value set in
    /// the inspector is overwritten.
    /// </summary>
    [SerializeField] DataPlayer _dataPlayer;
    /// <summary>
    /// Mirrors the CurrentLocation PlayerPrefs key; SetCurrentLocation updates both together.
    /// </summary>
    [SerializeField] string _locationID;

    public static int gameStage = 0;

    /// <summary>
    /// These definition lists are rebuilt from JSON in InitContent. arrayCharsShop holds only the
    /// Player-type subset of arrayCharsAll, and both lists hold the same DataChar objects, so a
    /// change made through one list shows in the other.
    /// </summary>
    public List<DataEnemyBaseStats> arrayDataEnemyStats;
    public List<DataHeroBaseStats> arrayDataHeroStats;
    public List<DataWandBaseStats> arrayDataWandStats;
    public List<DataSpellBaseStats> arrayDataSpellStats;
    public List<DataChar> arrayCharsShop;
    public List<DataChar> arrayCharsAll;
    public List<DataWand> arrayWands;
    public List<DataSpell> arraySpells;
    public List<DataLocation> arrayLocations;
    public List<DataChest> arrayChests;
    /// <summary>
    /// Read only by GetSchoolByID and not refreshed by UpdateContent.
    /// </summary>
    List<DataSchool> _arraySchools;
    public List<DataLevel> _arrayLevels;

    /// <summary>
    /// Created in InitContent before CheckContentRefresh runs, because a daily reset calls ClearAll
    /// on it.
    /// </summary>
    [SerializeField] DataCurrentLevel _dataCurrentLevel;

    /// <summary>
    /// Read from the top-level data keys and handed to a brand-new player in CreatePlayer.
    /// </summary>
    public Wands defaultWandID;
    public Spells defaultSpellID;
    /// <summary>
    /// Coins per crystal. TryToBuyByCoins multiplies by it and WantExchange divides by it, so it
    /// must be positive for an exchange to be computed.
    /// </summary>
    [SerializeField] int _oneCrystalInCoins;

    /// <summary>
    /// Coin rewards read from GameParams. GetWinCoins pays the Hit values directly and uses each
    /// Min/Max pair as a random range.
    /// </summary>
    [SerializeField] int _minionHit;
    [SerializeField] int _minionKillMin;
    [SerializeField] int _minionKillMax;
    [SerializeField] int _bossHit;
    [SerializeField] int _bossKillMin;
    [SerializeField] int _bossKillMax;
    /// <summary>
    /// Read from the RateRewardCharId key and exposed unchanged through the RateRewardCharId
    /// property.
    /// </summary>
    [SerializeField] Chars _rateRewardCharId;
    /// <summary>
    /// The default is overwritten whenever data is loaded; the ReviveCoins property doubles it for
    /// each previous revive.
    /// </summary>
    [SerializeField] int _reviveCoins = 50;

    /// <summary>
    /// Reset to 1 on every Awake, including the Awake of a second instance.
    /// </summary>
    public static int StatsBuyWith;

    List<DataInAppAction> _arrayDataInAppAction;
    List<DataShopCoins> _arrayDataShopCoins;

    //Levelups params
    [SerializeField] int _charLevelDiff = 2;
    /// <summary>
    /// The level-difference values, including _charLevelDiff above, come only from the inspector or
    /// these defaults. No data key sets them, and they are read through the LevelDiff properties.
    /// </summary>
    [SerializeField] int _wandLevelDiff = 2;
    [SerializeField] int _spellLevelDiff = 2;

    /// <summary>
    /// Weighted chest table for GetRandomChestForAd; each entry holds a chestID and an integer
    /// possibility weight.
    /// </summary>
    List<DataChestsForAds> _arrayDataChestsForAds;
    /// <summary>
    /// Read from AdTimes as integers and stored as floats.
    /// </summary>
    public List<float> arrayAdTimes;

    /// <summary>
    /// The same object is kept across UpdateContent, which overwrites its fields in place.
    /// </summary>
    [SerializeField] DataGameStats _dataGameStats;
    /// <summary>
    /// Mirrors the HasAtLeastOneInApp PlayerPrefs flag, where 1 means true; MakeBuy sets it.
    /// </summary>
    bool _hasAtLeastOneInApp;

    public static ManagerGame Instance => _instance;

    /// <summary>
    /// Only the first instance registers itself and loads content. A second ManagerGame leaves the
    /// loaded data alone, and Instance keeps pointing at the first.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            InitContent();
        }

        StatsBuyWith = 1;
    }
    void Start()
    {
    }

    /// <summary>
    /// Writes the IsMenuLoadedForFirstTime flag as 1 when the application quits, so later sessions
    /// read it as set.
    /// </summary>
    private void OnApplicationQuit()
    {
        PlayerPrefs.SetInt("IsMenuLoadedForFirstTime", 1);
    }
    /// <summary>
    /// Accepts a data document from the caller, saves it to DataGame.txt and applies it through
    /// UpdateContent. With no saved file, the new data is always written and applied. With a saved
    /// file, it is used only when its integer Version is strictly greater, so equal or older
    /// versions are ignored. Example: saved Version 7 and new 8 → overwrite and update; new 7 →
    /// nothing happens.
    /// </summary>
    public void CheckAndReplace(JSONNode jsonDataNew)
    {
        try
        {
            // This is the same path InitContent reads, so data saved here is what the next launch
            // starts from, unless the bundled resource carries a higher Version.
            string path = Application.persistentDataPath + "/DataGame.txt";

            if (!File.Exists(path))
            {
                StreamWriter writer = File.CreateText(path);
                writer.WriteLine(jsonDataNew.ToString());
                writer.Close();

                //Writing data
                UpdateContent(jsonDataNew);
            }
            else
            {
                StreamReader reader = new StreamReader(path);
                string jsonStr = reader.ReadToEnd();
                reader.Close();
                JSONNode jsonData = JSON.Parse(jsonStr);

                int ver = jsonData["Version"].AsInt;
                int verNew = jsonDataNew["Version"].AsInt;

                if (ver < verNew)
                {
                    // The false argument truncates the file instead of appending to it.
                    StreamWriter writer = new StreamWriter(path, false);
                    writer.Write(jsonDataNew.ToString());
                    writer.Close();

                    UpdateContent(jsonDataNew);
                }
            }
        }
        catch (Exception)
        {
            // Exceptions from file access or parsing are passed on to the caller unchanged.
            throw;
        }
    }

    /// <summary>
    /// Builds all runtime content from JSON in a fixed order that later steps depend on. Definition
    /// lists come first, then the player, which needs schools, chars and the default IDs. Opened
    /// content follows, which needs both the player and the lists. Location task state and the
    /// in-app actions come last. Awake calls it only on the first instance.
    /// </summary>
    public void InitContent()
    {
        //Getting all rewards when they caming
        PanelRewards.LoadRewards();
        string jsonStr = string.Empty;

        // The saved copy is preferred, but a bundled resource with a higher Version replaces it on
        // disk and is used instead.
        string path = Application.persistentDataPath + "/DataGame.txt";

        JSONNode jsonData;
        try
        {
            // First run: with no saved file, the bundled text is parsed and also written out as
            // the saved copy for later launches.
            if (!File.Exists(path))
            {
                // Read the file as one string.
                TextAsset jsonFile = Resources.Load("Data/Data") as TextAsset;
                jsonStr = jsonFile.text;
                jsonData = JSON.Parse(jsonStr);

                StreamWriter writer = File.CreateText(path);
                writer.WriteLine(jsonStr);
                writer.Close();
            }
            else
            {
                // The saved file is read and parsed. The bundled resource is parsed as well, only
                // so the two versions can be compared.
                StreamReader reader = new StreamReader(path);
                jsonStr = reader.ReadToEnd();
                reader.Close();
                jsonData = JSON.Parse(jsonStr);

                TextAsset jsonFile = Resources.Load("Data/Data") as TextAsset;
                jsonStr = jsonFile.text;
                JSONNode jsonDataResources = JSON.Parse(jsonStr);

                // Example: saved Version 3 and bundled 4 → the bundled data overwrites the file
                // and is used. Saved 5, written earlier by CheckAndReplace, and bundled 4 → the
                // saved data is kept.
                int ver = jsonData["Version"].AsInt;
                int verNewResources = jsonDataResources["Version"].AsInt;

                if (ver < verNewResources)
                {
                    StreamWriter writer = new StreamWriter(path, false);
                    writer.Write(jsonDataResources.ToString());
                    writer.Close();

                    // From here on, jsonData is the bundled node, and the saved file now holds its
                    // serialized text.
                    jsonData = jsonDataResources;
                }
            }
        }
        catch (Exception)
        {
            //If not saved version will not be refreshed when game is updated
            TextAsset jsonFile = Resources.Load("Data/Data") as TextAsset;
            // After any failure in the block above, the bundled resource is used directly and
            // nothing is written, so the saved file stays as it was.
            jsonStr = jsonFile.text;
            jsonData = JSON.Parse(jsonStr);
        }

        // Reports the chosen data's Version to analytics before the rest is parsed.
        ManagerAnalytics.Analytics_SetDimention1(jsonData["Version"]);

        // arrayChests is created here and filled in the Chests loop below; UpdateContent does not
        // rebuild it.
        arrayChests = new List<DataChest>();

        // Enum.Parse throws for any name that is not an exact member of the enum. So every ID
        // string in the data must match an enum member name, here and in all the parsing below.
        _rateRewardCharId = (Chars)Enum.Parse(typeof(Chars), jsonData["RateRewardCharId"]);

        _dataGameStats = new DataGameStats();
        JSONNode jsonGameStats = jsonData["GameStats"];
        _dataGameStats.arrayCharStatsMultiplier = new List<float>();

        // The multiplier lists are indexed by level minus one (see CharMult), so their order in
        // the data matters.
        JSONArray jsonArrayCharStatsMults = jsonGameStats["CharStatsMultipliers"].AsArray;
        for (int i = 0; i < jsonArrayCharStatsMults.Count; i++)
        {
            _dataGameStats.arrayCharStatsMultiplier.Add(jsonArrayCharStatsMults[i].AsFloat);
        }

        _dataGameStats.arrayCharCostsMultiplier = new List<float>();
        JSONArray jsonArrayCharCostsMults = jsonGameStats["CharCostsMultipliers"].AsArray;
        for (int i = 0; i < jsonArrayCharCostsMults.Count; i++)
        {
            _dataGameStats.arrayCharCostsMultiplier.Add(jsonArrayCharCostsMults[i].AsFloat);
        }

        _dataGameStats.arrayCharUpgradeCostsMultiplier = new List<float>();
        JSONArray jsonArrayCharUpgradeCostsMults = jsonGameStats["CharUpgradeCostsMultipliers"].AsArray;
        for (int i = 0; i < jsonArrayCharUpgradeCostsMults.Count; i++)
        {
            _dataGameStats.arrayCharUpgradeCostsMultiplier.Add(jsonArrayCharUpgradeCostsMults[i].AsFloat);
        }

        _dataGameStats.enemyFlyCoefficient = jsonGameStats["enemyFlyCoefficient"].AsFloat;
        _dataGameStats.flyingSpeed = jsonGameStats["flyingSpeed"].AsFloat;
        _dataGameStats.wandMoveSpeed = jsonGameStats["wandMoveSpeed"].AsFloat;
        _dataGameStats.wandShootingSlowRate = jsonGameStats["wandShootingSlowRate"].AsFloat;
        _dataGameStats.wandAmplitude = jsonGameStats["wandAmplitude"].AsFloat;
        _dataGameStats.charShootInterval = jsonGameStats["charShootInterval"].AsFloat;
        _dataGameStats.boostManaRegen = jsonGameStats["boostManaRegen"].AsFloat;
        _dataGameStats.boostHealthRegen = jsonGameStats["boostHealthRegen"].AsFloat;
        _dataGameStats.MaxPlayerHealth = jsonGameStats["MaxPlayerHealth"].AsFloat;
        _dataGameStats.MaxPlayerMana = jsonGameStats["MaxPlayerMana"].AsFloat;
        _dataGameStats.MaxManaRegen = jsonGameStats["MaxManaRegen"].AsFloat;
        _dataGameStats.MaxSpellDamage = jsonGameStats["MaxSpellDamage"].AsFloat;

        _dataGameStats.SplitAmount = jsonGameStats["SplitAmount"].AsFloat;
        _dataGameStats.EnemySplitAmount = jsonGameStats["EnemySplitAmount"].AsFloat;

        //Enemies stats
        arrayDataEnemyStats = new List<DataEnemyBaseStats>();
        CharStatsType charStatsType;
        // Each stats entry is keyed by its type. GetEnemyStats returns the first entry with a
        // matching type, so a later duplicate type in the data is never reached.
        JSONArray jsonArrayEnemyStats = jsonData["EnemiesStats"].AsArray;
        foreach (JSONNode jsonEnemy in jsonArrayEnemyStats)
        {
            charStatsType = (CharStatsType)Enum.Parse(typeof(CharStatsType), jsonEnemy["charStatsType"]);
            arrayDataEnemyStats.Add(DataEnemyBaseStats.Create(charStatsType, jsonEnemy["damageMin"].AsFloat, jsonEnemy["damageMax"].AsFloat, jsonEnemy["missChance"].AsFloat, jsonEnemy["healthMin"].AsFloat, jsonEnemy["healthMax"].AsFloat, jsonEnemy["healthRegen"].AsFloat, jsonEnemy["intervalMin"].AsFloat, jsonEnemy["intervalMax"].AsFloat, jsonEnemy["moveSpeed"].AsFloat));
        }

        //Heroes stats
        arrayDataHeroStats = new List<DataHeroBaseStats>();
        // Hero stats use the same CharStatsType as enemy stats but live in a separate list, looked
        // up by GetHeroStats.
        JSONArray jsonArrayHeroStats = jsonData["HeroesStats"].AsArray;
        foreach (JSONNode jsonHero in jsonArrayHeroStats)
        {
            charStatsType = (CharStatsType)Enum.Parse(typeof(CharStatsType), jsonHero["charStatsType"]);
            arrayDataHeroStats.Add(DataHeroBaseStats.Create(charStatsType, jsonHero["health"].AsFloat, jsonHero["mana"].AsFloat, jsonHero["costGold"].AsInt, jsonHero["costCrystals"].AsInt));
        }

        //Wands stats
        arrayDataWandStats = new List<DataWandBaseStats>();
        WandStatsType wandStatsType;
        JSONArray jsonArrayWandStats = jsonData["WandsStats"].AsArray;
        foreach (JSONNode jsonWands in jsonArrayWandStats)
        {
            wandStatsType = (WandStatsType)Enum.Parse(typeof(WandStatsType), jsonWands["wandStatsType"]);
            arrayDataWandStats.Add(DataWandBaseStats.Create(wandStatsType, jsonWands["manaRegen"].AsFloat, jsonWands["shieldCost"].AsFloat, jsonWands["costGold"].AsInt, jsonWands["costCrystals"].AsInt, jsonWands["manaCostType"].AsInt));
        }

        //Spells stats
        arrayDataSpellStats = new List<DataSpellBaseStats>();
        SpellStatsType spellStatsType;
        JSONArray jsonArraySpellStats = jsonData["SpellsStats"].AsArray;
        foreach (JSONNode jsonSpells in jsonArraySpellStats)
        {
            spellStatsType = (SpellStatsType)Enum.Parse(typeof(SpellStatsType), jsonSpells["spellStatsType"]);
            arrayDataSpellStats.Add(DataSpellBaseStats.Create(spellStatsType, jsonSpells["manaCost"].AsFloat, jsonSpells["damageMin"].AsFloat, jsonSpells["damageMax"].AsFloat, jsonSpells["costGold"].AsInt, jsonSpells["costCrystals"].AsInt, jsonSpells["manaCostType"].AsInt));
        }

        //Chests
        Chests chestID;
        ChestType chestType;
        DataChest _dataChest;
        DataReward _dataReward;
        JSONArray jsonArrayChestRewards;
        // Each chest is created first and then given its rewards one by one. Every reward needs
        // rewardType and valueID names that are valid for RewardTypes and RewardValues.
        JSONArray jsonArrayChests = jsonData["Chests"].AsArray;
        foreach (JSONNode jsonChest in jsonArrayChests)
        {
            chestID = (Chests)Enum.Parse(typeof(Chests), jsonChest["chestID"]);
            chestType = (ChestType)Enum.Parse(typeof(ChestType), jsonChest["chestType"]);
            _dataChest = DataChest.Create(chestID, chestType, jsonChest["name"], jsonChest["level"].AsInt, jsonChest["priceInCoins"].AsInt, jsonChest["priceInCristals"].AsInt);

            jsonArrayChestRewards = jsonChest["rewards"].AsArray;
            foreach (JSONNode jsonReward in jsonArrayChestRewards)
            {
                _dataReward = DataReward.Create((RewardTypes)Enum.Parse(typeof(RewardTypes), jsonReward["rewardType"]), (RewardValues)Enum.Parse(typeof(RewardValues), jsonReward["valueID"]), jsonReward["min"].AsInt, jsonReward["max"].AsInt, jsonReward["possibility"].AsInt);
                _dataChest.AddReward(_dataReward);
            }
            arrayChests.Add(_dataChest);
        }

        //Locations
        arrayLocations = new List<DataLocation>();
        Chars charID;
        DataTask _dataTask;
        DataLocation _dataLocation;
        JSONArray jsonArrayLocationChars;
        JSONArray jsonArrayLocationTasks;
        JSONArray jsonArrayLocations = jsonData["Locations"].AsArray;
        // Tasks are created with the location's own LocationID, so the location must be built
        // before its tasks. Each chars entry adds an enemy ID with an integer possibility weight.
        foreach (JSONNode jsonLocation in jsonArrayLocations)
        {
            WandState wandState = (WandState)Enum.Parse(typeof(WandState), jsonLocation["wandState"]);
            _dataLocation = DataLocation.Create(jsonLocation["locationID"], wandState, jsonLocation["name"], jsonLocation["level"].AsInt, jsonLocation["priceInCoins"].AsInt, jsonLocation["priceInCristals"].AsInt);

            jsonArrayLocationTasks = jsonLocation["tasks"].AsArray;
            foreach (JSONNode jsonTask in jsonArrayLocationTasks)
            {
                chestID = (Chests)Enum.Parse(typeof(Chests), jsonTask["chestID"]);
                charID = (Chars)Enum.Parse(typeof(Chars), jsonTask["enemyID"]);
                _dataTask = DataTask.Create(_dataLocation.LocationID, jsonTask["levelMin"].AsInt, jsonTask["levelMax"].AsInt, jsonTask["enemyTotalCount"].AsInt, charID, chestID);
                _dataLocation.AddTask(_dataTask);
            }

            jsonArrayLocationChars = jsonLocation["chars"].AsArray;
            foreach (JSONNode jsonLocationChar in jsonArrayLocationChars)
            {
                charID = (Chars)Enum.Parse(typeof(Chars), jsonLocationChar["enemyID"]);
                _dataLocation.AddChar(charID, jsonLocationChar["possibility"].AsInt);
            }
            arrayLocations.Add(_dataLocation); 
        }

        arraySpells = new List<DataSpell>();
        Spells spellID;
        DataSpell _dataSpell;
        JSONArray jsonArraySpells = jsonData["Spells"].AsArray;
        foreach (JSONNode jsonSpell in jsonArraySpells)
        {
            spellID = (Spells)Enum.Parse(typeof(Spells), jsonSpell["spellID"]);
            spellStatsType = (SpellStatsType)Enum.Parse(typeof(SpellStatsType), jsonSpell["spellStatsType"]);
            _dataSpell = DataSpell.Create(spellID, jsonSpell["name"], jsonSpell["level"].AsInt, jsonSpell["priceInCoins"].AsInt, jsonSpell["priceInCristals"].AsInt, spellStatsType);
            arraySpells.Add(_dataSpell);
        }

        arrayWands = new List<DataWand>();
        Wands wandID;
        DataWand _dataWand;
        JSONArray jsonArrayWands = jsonData["Wands"].AsArray;
        foreach (JSONNode jsonWand in jsonArrayWands)
        {
            wandID = (Wands)Enum.Parse(typeof(Wands), jsonWand["wandID"]);
            wandStatsType = (WandStatsType)Enum.Parse(typeof(WandStatsType), jsonWand["wandStatsType"]);
            _dataWand = DataWand.Create(wandID, jsonWand["name"], jsonWand["level"].AsInt, jsonWand["priceInCoins"].AsInt, jsonWand["priceInCristals"].AsInt, wandStatsType);
            arrayWands.Add(_dataWand);
        }

        _arrayDataShopCoins = new List<DataShopCoins>();
        ShopCoins shopCoinsID;
        DataShopCoins _dataShopCoins;
        JSONArray jsonArrayShopCoins = jsonData["ShopCoins"].AsArray;
        foreach (JSONNode jsonShopCoins in jsonArrayShopCoins)
        {
            shopCoinsID = (ShopCoins)Enum.Parse(typeof(ShopCoins), jsonShopCoins["shopCoinsID"]);
            _dataShopCoins = DataShopCoins.Create(shopCoinsID, jsonShopCoins["coins"].AsInt, jsonShopCoins["crystals"].AsInt);
            _arrayDataShopCoins.Add(_dataShopCoins);
        }

        arrayCharsAll = new List<DataChar>();
        arrayCharsShop = new List<DataChar>();
        // Every char goes into arrayCharsAll; only those whose CharType is Player also go into
        // arrayCharsShop, and both lists receive the same object.
        JSONArray jsonArrayChars = jsonData["Chars"].AsArray;
        EnemySpawnType enemySpawnType;
        DataChar _dataChar;
        Schools schoolID;
        CharTypes charTypes;
        foreach (JSONNode jsonChar in jsonArrayChars)
        {
            charID = (Chars)Enum.Parse(typeof(Chars), jsonChar["charID"]);
            wandID = (Wands)Enum.Parse(typeof(Wands), jsonChar["defaultWandID"]);
            spellID = (Spells)Enum.Parse(typeof(Spells), jsonChar["defaultSpellID"]);
            schoolID = (Schools)Enum.Parse(typeof(Schools), jsonChar["schoolID"]);
            charTypes = (CharTypes)Enum.Parse(typeof(CharTypes), jsonChar["charTypes"]);
            charStatsType = (CharStatsType)Enum.Parse(typeof(CharStatsType), jsonChar["charStatsType"]);
            JSONArray jsonEnemySpawns = jsonChar["EnemySpawns"].AsArray;

            _dataChar = DataChar.Create(charID, wandID, spellID, schoolID, jsonChar["name"], jsonChar["level"].AsInt, jsonChar["priceInCoins"].AsInt, jsonChar["priceInCristals"].AsInt, charTypes,
                charStatsType);

            // Each EnemySpawns element is a plain string, parsed as an EnemySpawnType name.
            for (int i = 0; i < jsonEnemySpawns.Count; ++i)
            {
                enemySpawnType = (EnemySpawnType)Enum.Parse(typeof(EnemySpawnType), jsonEnemySpawns[i]);
                _dataChar.AddSpawnType(enemySpawnType);
            }

            if (_dataChar.CharType == CharTypes.Player)
            {
                arrayCharsShop.Add(_dataChar);
            }
            arrayCharsAll.Add(_dataChar);
        }

        // Levels keep the order of the data file; GetDataLevel finds a level by its Level value,
        // not by position.
        _arrayLevels = new List<DataLevel>();
        DataLevel _dataLevel;
        JSONArray jsonChests;
        JSONArray _jsonArrayLevels = jsonData["Levels"].AsArray;
        foreach (JSONNode _jsonLevel in _jsonArrayLevels)
        {
            jsonChests = _jsonLevel["chests"].AsArray;
            _dataLevel = DataLevel.Create(_jsonLevel["level"].AsInt, _jsonLevel["time"].AsInt, _jsonLevel["enemyStartInterval"].AsFloat, _jsonLevel["eneyEndInterval"].AsFloat, _jsonLevel["enemyMultiplier"].AsFloat);
            _dataLevel.SetData(jsonChests);
            _arrayLevels.Add(_dataLevel);
        }

        _arraySchools = new List<DataSchool>();
        JSONArray jsonArraySchools = jsonData["Schools"].AsArray;
        foreach (JSONNode jsonSchool in jsonArraySchools)
        {
            _arraySchools.Add(DataSchool.Create((Schools)Enum.Parse(typeof(Schools), jsonSchool["schoolID"]), (Chars)Enum.Parse(typeof(Chars), jsonSchool["defaultCharID"]), jsonSchool["text"]));
        }

        // These must be read before the player block below, because CreatePlayer passes them to a
        // new player.
        defaultWandID = (Wands)Enum.Parse(typeof(Wands), jsonData["defaultWandID"]);
        defaultSpellID = (Spells)Enum.Parse(typeof(Spells), jsonData["defaultSpellID"]);


        //Chests for ads

        _arrayDataChestsForAds = new List<DataChestsForAds>();
        // The weights are summed at draw time by GetRandomChestForAd, so they need not add up to
        // any fixed total.
        JSONArray jsonArrayChestsForAds = jsonData["ChestsForAds"].AsArray;
        foreach (JSONNode jsonChestForAds in jsonArrayChestsForAds)
        {
            chestID = (Chests)Enum.Parse(typeof(Chests), jsonChestForAds["chestID"]);
            _arrayDataChestsForAds.Add(DataChestsForAds.Create(chestID, jsonChestForAds["possibility"].AsInt));
        }

        arrayAdTimes = new List<float>();
        JSONArray jsonArrayAdTimes = jsonData["AdTimes"].AsArray;
        foreach (JSONNode jsonAdTime in jsonArrayAdTimes)
        {
            arrayAdTimes.Add(jsonAdTime.AsInt);
        }

        //Player data

        _oneCrystalInCoins = jsonData["OneCrystalInCoins"].AsInt;

        //First Init
        if (PlayerPrefs.GetString("PlayerSchool") != string.Empty)
        {
            // A non-empty PlayerSchool key means a player already exists, so its state is loaded.
            // Otherwise a fresh player is created in SCHOOL_1.
            _dataPlayer = new DataPlayer();
            _dataPlayer.InitContent();
        }
        else
        {
            _dataPlayer = DataPlayer.Create();
            CreatePlayer(Schools.SCHOOL_1);
        }

        //Boosts

        JSONArray jsonArrayBoosts = jsonData["Boosts"].AsArray;
        // Boosts are added after the player is created or loaded, so boost definitions come from
        // the data on every launch.
        foreach (JSONNode jsonBoost in jsonArrayBoosts)
        {
            _dataPlayer.AddBoost((Boosts)Enum.Parse(typeof(Boosts), jsonBoost["boostID"]), jsonBoost["name"], jsonBoost["priceInCoins"].AsInt);
        }

        //Getting open content
        JSONNode jsonMain = jsonData["Main"];

        // Opened lists are applied after the player and all lists exist. Each listed ID is looked
        // up and opened; an ID missing from its list gives null, and the Open call on it then
        // throws.
        JSONArray jsonArrayOpenChars = jsonMain["OpenedChars"].AsArray;
        string jsonStrItem;
        foreach (JSONNode jsonOpenedChar in jsonArrayOpenChars)
        {
            // ToString returns the JSON form with its quotes, and splitting on the quote character
            // keeps the text between the first pair. For the item "ABC" the parts are empty, ABC
            // and empty, so index 1 is ABC.
            jsonStrItem = jsonOpenedChar.ToString();
            jsonStrItem = jsonStrItem.Split('\"')[1];
            charID = (Chars)Enum.Parse(typeof(Chars), jsonStrItem);
            _dataChar = GetCharByID(charID);
            _dataChar.Open();
        }

        JSONArray jsonArrayOpenLocations = jsonMain["OpenedLocations"].AsArray;
        foreach (JSONNode jsonOpenedLocation in jsonArrayOpenLocations)
        {
            jsonStrItem = jsonOpenedLocation.ToString();
            _dataLocation = GetLocationByID(jsonStrItem.Split('\"')[1]);
            _dataLocation.Open();
        }

        JSONArray jsonArrayOpenSpells = jsonMain["OpenedSpells"].AsArray;
        foreach (JSONNode jsonOpenedSpell in jsonArrayOpenSpells)
        {
            jsonStrItem = jsonOpenedSpell.ToString();
            _dataSpell = GetSpellByID((Spells)Enum.Parse(typeof(Spells), jsonStrItem.Split('\"')[1]));
            _dataSpell.Open();
        }

        JSONArray jsonArrayOpenWands = jsonMain["OpenedWands"].AsArray;
        foreach (JSONNode jsonOpenedWand in jsonArrayOpenWands)
        {
            jsonStrItem = jsonOpenedWand.ToString();
            _dataWand = GetWandByID((Wands)Enum.Parse(typeof(Wands), jsonStrItem.Split('\"')[1]));
            _dataWand.Open();
        }

        //Game params
        JSONNode jsonGameParams = jsonData["GameParams"];
        _minionHit = jsonGameParams["minionHit"].AsInt;
        _minionKillMin = jsonGameParams["minionKillMin"].AsInt;
        _minionKillMax = jsonGameParams["minionKillMax"].AsInt;
        _bossHit = jsonGameParams["bossHit"].AsInt;
        _bossKillMin = jsonGameParams["bossKillMin"].AsInt;
        _bossKillMax = jsonGameParams["bossKillMax"].AsInt;

        _reviveCoins = jsonGameParams["ReviveCoins"].AsInt;

        // DataVersion is only ever raised, never lowered, so it holds the highest data version
        // seen on this device.
        float currentVersion = jsonData["Version"].AsFloat;
        if (PlayerPrefs.GetFloat("DataVersion") < currentVersion)
        {
            PlayerPrefs.SetFloat("DataVersion", currentVersion);
        }


        if (PlayerPrefs.GetString("CurrentLocation") == string.Empty)
        {
            // With no saved location, the first location in the data becomes current and is saved,
            // so the Locations array must not be empty.
            _locationID = arrayLocations[0].LocationID;
            PlayerPrefs.SetString("CurrentLocation", _locationID);
        }
        else
        {
            _locationID = PlayerPrefs.GetString("CurrentLocation");
        }

        // Any stored value other than 1, including a missing key, reads as false.
        _hasAtLeastOneInApp = PlayerPrefs.GetInt("HasAtLeastOneInApp") == 1 ? true : false;

        // Must exist before CheckContentRefresh, which may call ClearAll on it.
        _dataCurrentLevel = DataCurrentLevel.Create();

        // Runs after locations, the player and the current level are ready, because assigning
        // tasks uses the player's level.
        CheckContentRefresh();


        // In-app actions are defined here in code rather than in the data file. The bool passed to
        // Create marks special offers, which GetRandomSpecialOffer chooses from. The number passed
        // to AddDataPrice is read only for RandCrystals and RandCoins entries, which is why it is
        // 0 elsewhere.
        _arrayDataInAppAction = new List<DataInAppAction>();

        //Gems
        DataInAppAction _dataInAppAction = DataInAppAction.Create(InAppProduct.ITEM_GEMS1, false);
        _dataInAppAction.AddDataPrice(RewardTypes.RandCrystals, RewardValues.NONE, 80);
        _arrayDataInAppAction.Add(_dataInAppAction);

        _dataInAppAction = DataInAppAction.Create(InAppProduct.ITEM_GEMS2, false);
        _dataInAppAction.AddDataPrice(RewardTypes.RandCrystals, RewardValues.NONE, 500);
        _arrayDataInAppAction.Add(_dataInAppAction);

        _dataInAppAction = DataInAppAction.Create(InAppProduct.ITEM_GEMS3, false);
        _dataInAppAction.AddDataPrice(RewardTypes.RandCrystals, RewardValues.NONE, 1200);
        _arrayDataInAppAction.Add(_dataInAppAction);

        _dataInAppAction = DataInAppAction.Create(InAppProduct.ITEM_GEMS4, false);
        _dataInAppAction.AddDataPrice(RewardTypes.RandCrystals, RewardValues.NONE, 2500);
        _arrayDataInAppAction.Add(_dataInAppAction);

        _dataInAppAction = DataInAppAction.Create(InAppProduct.ITEM_GEMS5, false);
        _dataInAppAction.AddDataPrice(RewardTypes.RandCrystals, RewardValues.NONE, 6500);
        _arrayDataInAppAction.Add(_dataInAppAction);

        _dataInAppAction = DataInAppAction.Create(InAppProduct.ITEM_GEMS6, false);
        _dataInAppAction.AddDataPrice(RewardTypes.RandCrystals, RewardValues.NONE, 14000);
        _arrayDataInAppAction.Add(_dataInAppAction);

        //Special pack 1
        _dataInAppAction = DataInAppAction.Create(InAppProduct.PACK_SPECIAL_GEMS1, true);
        _dataInAppAction.AddDataPrice(RewardTypes.RandCrystals, RewardValues.NONE, 1350);
        _arrayDataInAppAction.Add(_dataInAppAction);

        _dataInAppAction = DataInAppAction.Create(InAppProduct.PACK_SPECIAL_ALLLOCATIONS, true);
        _dataInAppAction.AddDataPrice(RewardTypes.AllLocation, RewardValues.NONE, 0);
        _arrayDataInAppAction.Add(_dataInAppAction);

        _dataInAppAction = DataInAppAction.Create(InAppProduct.PACK_SPECIAL_ALLCHARS, true);
        _dataInAppAction.AddDataPrice(RewardTypes.AllChars, RewardValues.NONE, 0);
        _arrayDataInAppAction.Add(_dataInAppAction);

        _dataInAppAction = DataInAppAction.Create(InAppProduct.PACK_SPECIAL_ALLSPELLS, true);
        _dataInAppAction.AddDataPrice(RewardTypes.AllSpells, RewardValues.NONE, 0);
        _arrayDataInAppAction.Add(_dataInAppAction);

        _dataInAppAction = DataInAppAction.Create(InAppProduct.PACK_SPECIAL_PRMBSTS, true);
        // One product can carry several rewards; MakeInAppAction applies them in the order they
        // were added.
        _dataInAppAction.AddDataPrice(RewardTypes.PERMANENT, RewardValues.Permanent_X2, 0);
        _dataInAppAction.AddDataPrice(RewardTypes.PERMANENT, RewardValues.Permanent_BIGWAND, 0);
        _dataInAppAction.AddDataPrice(RewardTypes.PERMANENT, RewardValues.Permanent_POWERSHOT, 0);
        _dataInAppAction.AddDataPrice(RewardTypes.PERMANENT, RewardValues.Permanent_SHIELD, 0);
        _arrayDataInAppAction.Add(_dataInAppAction);

        _dataInAppAction = DataInAppAction.Create(InAppProduct.PACK_SPECIAL_HRQDCH, true);
        // ItemChar entries name a RewardValues member that MakeInAppAction parses again as a Chars
        // name, so that name must exist in both enums.
        _dataInAppAction.AddDataPrice(RewardTypes.ItemChar, RewardValues.harryquidditch, 0);
        _arrayDataInAppAction.Add(_dataInAppAction);

        //X2
        _dataInAppAction = DataInAppAction.Create(InAppProduct.Permanent_2X, false);
        _dataInAppAction.AddDataPrice(RewardTypes.PERMANENT, RewardValues.Permanent_X2, 0);
        _arrayDataInAppAction.Add(_dataInAppAction);

        //Bigwand
        _dataInAppAction = DataInAppAction.Create(InAppProduct.Permanent_BIGWAND, false);
        _dataInAppAction.AddDataPrice(RewardTypes.PERMANENT, RewardValues.Permanent_BIGWAND, 0);
        _arrayDataInAppAction.Add(_dataInAppAction);

        //Power shoot
        _dataInAppAction = DataInAppAction.Create(InAppProduct.Permanent_POWERSHOOT, false);
        _dataInAppAction.AddDataPrice(RewardTypes.PERMANENT, RewardValues.Permanent_POWERSHOT, 0);
        _arrayDataInAppAction.Add(_dataInAppAction);

        //Shield
        _dataInAppAction = DataInAppAction.Create(InAppProduct.Permanent_SHIELD, false);
        _dataInAppAction.AddDataPrice(RewardTypes.PERMANENT, RewardValues.Permanent_SHIELD, 0);
        _arrayDataInAppAction.Add(_dataInAppAction);

        //Remove ADS and REward
        _dataInAppAction = DataInAppAction.Create(InAppProduct.PACK_REMOVEADS, false);
        // This action and REVIVE_PURCHASE1 below combine REMOVE_ADS with currency rewards in a
        // single purchase.
        _dataInAppAction.AddDataPrice(RewardTypes.REMOVE_ADS, RewardValues.NONE, 0);
        _dataInAppAction.AddDataPrice(RewardTypes.RandCrystals, RewardValues.NONE, 100);
        _dataInAppAction.AddDataPrice(RewardTypes.RandCoins, RewardValues.NONE, 2000);
        _arrayDataInAppAction.Add(_dataInAppAction);

        _dataInAppAction = DataInAppAction.Create(InAppProduct.REVIVE_PURCHASE1, false);
        _dataInAppAction.AddDataPrice(RewardTypes.REMOVE_ADS, RewardValues.NONE, 0);
        _dataInAppAction.AddDataPrice(RewardTypes.RandCoins, RewardValues.NONE, 3000);
        _arrayDataInAppAction.Add(_dataInAppAction);

        _dataInAppAction = DataInAppAction.Create(InAppProduct.REVIVE_PURCHASE2, false);
        _dataInAppAction.AddDataPrice(RewardTypes.RandCoins, RewardValues.NONE, 3000);
        _arrayDataInAppAction.Add(_dataInAppAction);

        _dataInAppAction = DataInAppAction.Create(InAppProduct.REVIVE_PURCHASECOINS, false);
        _dataInAppAction.AddDataPrice(RewardTypes.RandCoins, RewardValues.NONE, 800);
        _arrayDataInAppAction.Add(_dataInAppAction);

    }

    /// <summary>
    /// Applies newer data to the tuning parts only: game stats, the four base-stats lists, levels
    /// and game params. Chars, wands, spells, locations, chests, schools, shop coins, ad data and
    /// opened content keep the values from InitContent. It writes into the existing _dataGameStats,
    /// so InitContent must have run first.
    /// </summary>
    public void UpdateContent(JSONNode jsonData)
    {
        ManagerAnalytics.Analytics_SetDimention1(jsonData["Version"]);

        JSONNode jsonGameStats = jsonData["GameStats"];
        _dataGameStats.arrayCharStatsMultiplier = new List<float>();

        JSONArray jsonArrayCharStatsMults = jsonGameStats["CharStatsMultipliers"].AsArray;
        for (int i = 0; i < jsonArrayCharStatsMults.Count; i++)
        {
            _dataGameStats.arrayCharStatsMultiplier.Add(jsonArrayCharStatsMults[i].AsFloat);
        }

        _dataGameStats.arrayCharCostsMultiplier = new List<float>();
        JSONArray jsonArrayCharCostsMults = jsonGameStats["CharCostsMultipliers"].AsArray;
        for (int i = 0; i < jsonArrayCharCostsMults.Count; i++)
        {
            _dataGameStats.arrayCharCostsMultiplier.Add(jsonArrayCharCostsMults[i].AsFloat);
        }

        _dataGameStats.arrayCharUpgradeCostsMultiplier = new List<float>();
        JSONArray jsonArrayCharUpgradeCostsMults = jsonGameStats["CharUpgradeCostsMultipliers"].AsArray;
        for (int i = 0; i < jsonArrayCharUpgradeCostsMults.Count; i++)
        {
            _dataGameStats.arrayCharUpgradeCostsMultiplier.Add(jsonArrayCharUpgradeCostsMults[i].AsFloat);
        }

        _dataGameStats.enemyFlyCoefficient = jsonGameStats["enemyFlyCoefficient"].AsFloat;
        _dataGameStats.flyingSpeed = jsonGameStats["flyingSpeed"].AsFloat;
        _dataGameStats.wandMoveSpeed = jsonGameStats["wandMoveSpeed"].AsFloat;
        _dataGameStats.wandShootingSlowRate = jsonGameStats["wandShootingSlowRate"].AsFloat;
        _dataGameStats.wandAmplitude = jsonGameStats["wandAmplitude"].AsFloat;
        _dataGameStats.charShootInterval = jsonGameStats["charShootInterval"].AsFloat;
        _dataGameStats.boostManaRegen = jsonGameStats["boostManaRegen"].AsFloat;
        _dataGameStats.boostHealthRegen = jsonGameStats["boostHealthRegen"].AsFloat;
        _dataGameStats.MaxPlayerHealth = jsonGameStats["MaxPlayerHealth"].AsFloat;
        _dataGameStats.MaxPlayerMana = jsonGameStats["MaxPlayerMana"].AsFloat;
        _dataGameStats.MaxManaRegen = jsonGameStats["MaxManaRegen"].AsFloat;
        _dataGameStats.MaxSpellDamage = jsonGameStats["MaxSpellDamage"].AsFloat;

        _dataGameStats.SplitAmount = jsonGameStats["SplitAmount"].AsFloat;
        _dataGameStats.EnemySplitAmount = jsonGameStats["EnemySplitAmount"].AsFloat;

        //Enemies stats
        arrayDataEnemyStats = new List<DataEnemyBaseStats>();
        CharStatsType charStatsType;
        JSONArray jsonArrayEnemyStats = jsonData["EnemiesStats"].AsArray;
        foreach (JSONNode jsonEnemy in jsonArrayEnemyStats)
        {
            charStatsType = (CharStatsType)Enum.Parse(typeof(CharStatsType), jsonEnemy["charStatsType"]);
            arrayDataEnemyStats.Add(DataEnemyBaseStats.Create(charStatsType, jsonEnemy["damageMin"].AsFloat, jsonEnemy["damageMax"].AsFloat, jsonEnemy["missChance"].AsFloat, jsonEnemy["healthMin"].AsFloat, jsonEnemy["healthMax"].AsFloat, jsonEnemy["healthRegen"].AsFloat, jsonEnemy["intervalMin"].AsFloat, jsonEnemy["intervalMax"].AsFloat, jsonEnemy["moveSpeed"].AsFloat));
        }

        //Heroes stats
        arrayDataHeroStats = new List<DataHeroBaseStats>();
        JSONArray jsonArrayHeroStats = jsonData["HeroesStats"].AsArray;
        foreach (JSONNode jsonHero in jsonArrayHeroStats)
        {
            charStatsType = (CharStatsType)Enum.Parse(typeof(CharStatsType), jsonHero["charStatsType"]);
            arrayDataHeroStats.Add(DataHeroBaseStats.Create(charStatsType, jsonHero["health"].AsFloat, jsonHero["mana"].AsFloat, jsonHero["costGold"].AsInt, jsonHero["costCrystals"].AsInt));
        }

        //Wands stats
        arrayDataWandStats = new List<DataWandBaseStats>();
        WandStatsType wandStatsType;
        JSONArray jsonArrayWandStats = jsonData["WandsStats"].AsArray;
        foreach (JSONNode jsonWands in jsonArrayWandStats)
        {
            wandStatsType = (WandStatsType)Enum.Parse(typeof(WandStatsType), jsonWands["wandStatsType"]);
            arrayDataWandStats.Add(DataWandBaseStats.Create(wandStatsType, jsonWands["manaRegen"].AsFloat, jsonWands["shieldCost"].AsFloat, jsonWands["costGold"].AsInt, jsonWands["costCrystals"].AsInt, jsonWands["manaCostType"].AsInt));
        }

        //Spells stats
        arrayDataSpellStats = new List<DataSpellBaseStats>();
        SpellStatsType spellStatsType;
        JSONArray jsonArraySpellStats = jsonData["SpellsStats"].AsArray;
        foreach (JSONNode jsonSpells in jsonArraySpellStats)
        {
            spellStatsType = (SpellStatsType)Enum.Parse(typeof(SpellStatsType), jsonSpells["spellStatsType"]);
            arrayDataSpellStats.Add(DataSpellBaseStats.Create(spellStatsType, jsonSpells["manaCost"].AsFloat, jsonSpells["damageMin"].AsFloat, jsonSpells["damageMax"].AsFloat, jsonSpells["costGold"].AsInt, jsonSpells["costCrystals"].AsInt, jsonSpells["manaCostType"].AsInt));
        }

        //Levelups params
        _arrayLevels = new List<DataLevel>();
        // The new list holds new DataLevel objects; any object a caller got earlier from
        // GetDataLevel keeps its old values.
        DataLevel _dataLevel;
        JSONArray jsonChests;
        JSONArray _jsonArrayLevels = jsonData["Levels"].AsArray;
        foreach (JSONNode _jsonLevel in _jsonArrayLevels)
        {
            jsonChests = _jsonLevel["chests"].AsArray;
            _dataLevel = DataLevel.Create(_jsonLevel["level"].AsInt, _jsonLevel["time"].AsInt, _jsonLevel["enemyStartInterval"].AsFloat, _jsonLevel["eneyEndInterval"].AsFloat, _jsonLevel["enemyMultiplier"].AsFloat);
            _dataLevel.SetData(jsonChests);
            _arrayLevels.Add(_dataLevel);
        }

        //Game params
        JSONNode jsonGameParams = jsonData["GameParams"];
        _minionHit = jsonGameParams["minionHit"].AsInt;
        _minionKillMin = jsonGameParams["minionKillMin"].AsInt;
        _minionKillMax = jsonGameParams["minionKillMax"].AsInt;
        _bossHit = jsonGameParams["bossHit"].AsInt;
        _bossKillMin = jsonGameParams["bossKillMin"].AsInt;
        _bossKillMax = jsonGameParams["bossKillMax"].AsInt;
        _reviveCoins = jsonGameParams["ReviveCoins"].AsInt;
    }

    /// <summary>
    /// Resolves the school's default char and passes it, with the default wand and spell, to the
    /// player's SetFirstData, then returns that char. Both the school and its default char must
    /// exist, since neither lookup result is checked for null before use.
    /// </summary>
    public DataChar CreatePlayer(Schools schoolID)
    {
        DataSchool _dataSchool = GetSchoolByID(schoolID);
        DataChar _dataChar = GetCharByID(_dataSchool.DefaultCharID);

        _dataPlayer.SetFirstData(schoolID, _dataChar.CharID, defaultWandID, defaultSpellID);
        return _dataChar;
    }

    /// <summary>
    /// Draws uniformly from shop chars that are still Closed and whose Level lies in the inclusive
    /// range; returns null when none qualify. Example: range 3 to 5 with closed chars at levels 2,
    /// 4 and 5 → the level-4 or the level-5 char, each with probability one half.
    /// </summary>
    public DataChar GetRandomCharInRange(int levelMin, int levelMax)
    {
        List<DataChar> _arrayCharChest = new List<DataChar>();
        DataChar _dataChar;
        for (int i = 0; i < arrayCharsShop.Count; ++i)
        {
            _dataChar = arrayCharsShop[i];
            if (_dataChar.CharType == CharTypes.Player)
            {
                if (levelMin <= _dataChar.Level && _dataChar.Level <= levelMax && _dataChar.ProductState == ProductStates.Closed)
                {
                    _arrayCharChest.Add(_dataChar);
                }
            }
        }
        if (0 < _arrayCharChest.Count)
        {
            // Random.Range with int arguments excludes the upper bound, so the index always stays
            // within the list.
            return _arrayCharChest[UnityEngine.Random.Range(0, _arrayCharChest.Count)];
        }

        return null;
    }

    /// <summary>
    /// Same selection as GetRandomCharInRange, over all wands.
    /// </summary>
    public DataWand GetRandomWandInRange(int levelMin, int levelMax)
    {
        List<DataWand> _arrayWandChest = new List<DataWand>();
        DataWand _dataWand;
        for (int i = 0; i < arrayWands.Count; ++i)
        {
            _dataWand = arrayWands[i];
            if (levelMin <= _dataWand.Level && _dataWand.Level <= levelMax && _dataWand.ProductState == ProductStates.Closed)
            {
                _arrayWandChest.Add(_dataWand);
            }
        }
        if (0 < _arrayWandChest.Count)
        {
            return _arrayWandChest[UnityEngine.Random.Range(0, _arrayWandChest.Count)];
        }

        return null;
    }

    /// <summary>
    /// Same selection as GetRandomCharInRange, over all spells.
    /// </summary>
    public DataSpell GetRandomSpellInRange(int levelMin, int levelMax)
    {
        List<DataSpell> _arraySpellChest = new List<DataSpell>();
        DataSpell _dataSpell;
        for (int i = 0; i < arraySpells.Count; ++i)
        {
            _dataSpell = arraySpells[i];
            if (levelMin <= _dataSpell.Level && _dataSpell.Level <= levelMax && _dataSpell.ProductState == ProductStates.Closed)
            {
                _arraySpellChest.Add(_dataSpell);
            }
        }
        if (0 < _arraySpellChest.Count)
        {
            return _arraySpellChest[UnityEngine.Random.Range(0, _arraySpellChest.Count)];
        }

        return null;
    }

    /// <summary>
    /// Returns CAN_BUY when coins alone cover the price. It returns CAN_EXCHANGE when converting
    /// all crystals at _oneCrystalInCoins each would cover the shortfall, and NO_MONEY otherwise.
    /// Example: price 500, 300 coins, 20 crystals at 10 each → shortfall 200, exchange limit 200 →
    /// CAN_EXCHANGE; with 19 crystals the limit is 190 → NO_MONEY. Nothing is spent here.
    /// </summary>
    public BuyState TryToBuyByCoins(int coins)
    {
        if (coins <= Player.Coins)
        {
            return BuyState.CAN_BUY;
        }
        else
        {
            int needCoins = coins - Player.Coins;

            int maxExchange = _oneCrystalInCoins * Player.Crystals;

            if (needCoins <= maxExchange)
            {
                return BuyState.CAN_EXCHANGE;
            }
            else
            {
                return BuyState.NO_MONEY;
            }
        }
    }

    /// <summary>
    /// Crystals have no exchange path: either the player has enough or the result is NO_MONEY.
    /// </summary>
    public BuyState TryToBuyByCrystals(int crystals)
    {
        if (crystals <= Player.Crystals)
        {
            return BuyState.CAN_BUY;
        }
        else
        {

            return BuyState.NO_MONEY;
        }
    }

    /// <summary>
    /// Returns {crystals to spend, coins they buy} to cover the gap between the price and the
    /// player's current coins, rounding the crystal count up. Example: price 125, 100 coins, 10
    /// coins per crystal → shortfall 25 → 2 crystals with remainder 5 → 3 crystals buying 30 coins.
    /// If the player already has enough coins, the shortfall is zero or negative, and so are both
    /// results.
    /// </summary>
    public int[] WantExchange(int coins)
    {
        coins -= Player.Coins;

        // Integer division truncates, so the remainder check below rounds up; a zero rate throws
        // DivideByZeroException here.
        int crystalsNum = coins / _oneCrystalInCoins;
        int crystalsRest = coins % _oneCrystalInCoins;
        if (0 < crystalsRest)
        {
            crystalsNum++;
        }
        int exchangedCoins = _oneCrystalInCoins * crystalsNum;

        return new int[2] { crystalsNum, exchangedCoins };
    }

    /// <summary>
    /// Raises the player level by one and passes the new level to the current-level data. It then
    /// calls MakeNew on each shop char, wand and spell that is still Closed and whose Level is at
    /// or below the new player level. The test is &lt;= rather than ==, so Closed items from
    /// earlier levels are passed to MakeNew again.
    /// </summary>
    public void LevelUp()
    {
        Player.AddLevel(1);
        _dataCurrentLevel.SetNewLevel(Player.Level);

        for (int i = 0; i < arrayCharsShop.Count; ++i)
        {
            if (arrayCharsShop[i].Level <= Player.Level && arrayCharsShop[i].ProductState == ProductStates.Closed)
            {
                arrayCharsShop[i].MakeNew();
            }
        }

        for (int i = 0; i < arrayWands.Count; ++i)
        {
            if (arrayWands[i].Level <= Player.Level && arrayWands[i].ProductState == ProductStates.Closed)
            {
                arrayWands[i].MakeNew();
            }
        }

        for (int i = 0; i < arraySpells.Count; ++i)
        {
            if (arraySpells[i].Level <= Player.Level && arraySpells[i].ProductState == ProductStates.Closed)
            {
                arraySpells[i].MakeNew();
            }
        }
    }

    public DataCurrentLevel CurrentLevel => _dataCurrentLevel;

    /// <summary>
    /// Calls IncreaseShow on every shop char; NewChars below counts those still flagged IsNew.
    /// </summary>
    public void ShowChars()
    {
        for (int i = 0; i < arrayCharsShop.Count; ++i)
        {
            arrayCharsShop[i].IncreaseShow();
        }
    }

    /// <summary>
    /// Recounted on every read by scanning the shop list; ShowWands with NewWands and ShowSpells
    /// with NewSpells below follow the same pattern.
    /// </summary>
    public int NewChars
    {
        get
        {
            int newChars = 0;
            for (int i = 0; i < arrayCharsShop.Count; ++i)
            {
                if (arrayCharsShop[i].IsNew)
                {
                    newChars++;
                }
            }
            return newChars;
        }
    }

    public void ShowWands()
    {
        for (int i = 0; i < arrayWands.Count; ++i)
        {
            arrayWands[i].IncreaseShow();
        }
    }

    public int NewWands
    {
        get
        {
            int newWands = 0;
            for (int i = 0; i < arrayWands.Count; ++i)
            {
                if (arrayWands[i].IsNew)
                {
                    newWands++;
                }
            }
            return newWands;
        }
    }

    public void ShowSpells()
    {
        for (int i = 0; i < arraySpells.Count; ++i)
        {
            arraySpells[i].IncreaseShow();
        }
    }

    public int NewSpells
    {
        get
        {
            int newSpells = 0;
            for (int i = 0; i < arraySpells.Count; ++i)
            {
                if (arraySpells[i].IsNew)
                {
                    newSpells++;
                }
            }
            return newSpells;
        }
    }

    /// <summary>
    /// Keeps the field and the CurrentLocation key in step, so the choice survives a restart and
    /// InitContent restores it.
    /// </summary>
    public void SetCurrentLocation(string locationID)
    {
        _locationID = locationID;
        PlayerPrefs.SetString("CurrentLocation", _locationID);
    }

    public string CurrentLocationID => _locationID;

    /// <summary>
    /// Decides whether location tasks need a new daily set, using a reset time of 4:00 local time.
    /// On first run, with LastTimeStemp missing and read as 0, tasks are set without clearing
    /// current-level data. Otherwise tasks are reset and the current level cleared only if the
    /// stored time is before today's 4:00 and now is after it. Example: last run at 23:00
    /// yesterday, now 10:00 → reset; last run at 05:00 today → no reset; now 03:00 → no reset yet.
    /// The current time is stored on every call.
    /// </summary>
    void CheckContentRefresh()
    {
        DateTime dateTime = DateTime.Now;
        TimeSpan timeSpan = dateTime.Subtract(new DateTime(1970, 1, 1, 0, 0, 0));

        int prevTimeStampe = 0;
        if (PlayerPrefs.GetInt("LastTimeStemp") == 0)
        {
            SetTasks();
        }
        else
        {
            prevTimeStampe = PlayerPrefs.GetInt("LastTimeStemp");

            DateTime resetTime = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 4, 0, 0, DateTimeKind.Local);
            TimeSpan resetStamp = resetTime.Subtract(new DateTime(1970, 1, 1, 0, 0, 0));

            if (prevTimeStampe == 0 || prevTimeStampe < resetStamp.TotalSeconds && resetStamp.TotalSeconds < timeSpan.TotalSeconds)
            {
                SetTasks();
                _dataCurrentLevel.ClearAll();
            }
        }

        // Seconds are cast to int because PlayerPrefs.SetInt stores only ints.
        PlayerPrefs.SetInt("LastTimeStemp", (int)timeSpan.TotalSeconds);
    }

    /// <summary>
    /// Clears every location's live task, then assigns tasks with the same selection as SetTasks.
    /// activeLocations is never raised here, so freeLocations always starts at 4 and becomes 3.
    /// </summary>
    public void NewTasksForTest()
    {
        int activeLocations = 0;
        DataLocation _dataLocation;
        for (int i = 0; i < arrayLocations.Count; ++i)
        {
            _dataLocation = arrayLocations[i];
            _dataLocation.ClearLiveTask();
        }

        int freeLocations = 4 - activeLocations;
        if (freeLocations == 4)
        {
            freeLocations--;
        }

        bool isOnceModified = false;
        List<DataLocation> arrayLocationsToModify = new List<DataLocation>();
        if (0 < freeLocations)
        {
            for (int i = 0; i < arrayLocations.Count; ++i)
            {
                _dataLocation = arrayLocations[i];
                if (_dataLocation.ProductState == ProductStates.Opened && _dataLocation.DataLiveTask.State == TaskState.PASSIVE)
                {
                    arrayLocationsToModify.Add(_dataLocation);
                }
                else if (_dataLocation.ProductState == ProductStates.Closed && _dataLocation.DataLiveTask.State == TaskState.PASSIVE && isOnceModified == false)
                {
                    _dataLocation.ActivateNewTask(_dataPlayer.Level);
                    freeLocations--;
                    isOnceModified = true;
                }
            }
        }
        while (0 < freeLocations && 0 < arrayLocationsToModify.Count)
        {
            int random = UnityEngine.Random.Range(0, arrayLocationsToModify.Count);
            arrayLocationsToModify[random].ActivateNewTask(_dataPlayer.Level);
            arrayLocationsToModify.RemoveAt(random);
            freeLocations--;
        }
    }

    /// <summary>
    /// Keeps ACTIVE tasks, clears IDLE and FINISHED ones, then fills the free slots out of four
    /// with new tasks. The first Closed location with a PASSIVE task takes one slot. The remaining
    /// slots go to Opened locations with PASSIVE tasks, picked at random without repeats, until
    /// either slots or candidates run out. Example: one ACTIVE task → 3 free → one closed location
    /// activated → two random opened locations.
    /// </summary>
    public void SetTasks()
    {
        int activeLocations = 0;
        DataLocation _dataLocation;
        for (int i = 0; i < arrayLocations.Count; ++i)
        {
            _dataLocation = arrayLocations[i];
            if (_dataLocation.DataLiveTask.State == TaskState.ACTIVE)
            {
                activeLocations++;
            }
            else if (_dataLocation.DataLiveTask.State == TaskState.IDLE || _dataLocation.DataLiveTask.State == TaskState.FINISHED)
            {
                _dataLocation.ClearLiveTask();
            }
        }

        // Example: 0 active → 4, then decremented to 3; 2 active → 2; 4 or more active → 0 or
        // less, and nothing new is assigned.
        int freeLocations = 4 - activeLocations;
        if (freeLocations == 4)
        {
            freeLocations--;
        }

        bool isOnceModified = false;
        List<DataLocation> arrayLocationsToModify = new List<DataLocation>();
        if (0 < freeLocations)
        {
            for (int i = 0; i < arrayLocations.Count; ++i)
            {
                _dataLocation = arrayLocations[i];
                if (_dataLocation.ProductState == ProductStates.Opened && _dataLocation.DataLiveTask.State == TaskState.PASSIVE)
                {
                    arrayLocationsToModify.Add(_dataLocation);
                }
                else if (_dataLocation.ProductState == ProductStates.Closed && _dataLocation.DataLiveTask.State == TaskState.PASSIVE && isOnceModified == false)
                {
                    // isOnceModified limits this branch to one closed location per call, even when
                    // several have PASSIVE tasks.
                    _dataLocation.ActivateNewTask(_dataPlayer.Level);
                    freeLocations--;
                    isOnceModified = true;
                }
            }
        }
        while (0 < freeLocations && 0 < arrayLocationsToModify.Count)
        {
            // Removing the chosen entry keeps a location from being picked twice.
            int random = UnityEngine.Random.Range(0, arrayLocationsToModify.Count);
            arrayLocationsToModify[random].ActivateNewTask(_dataPlayer.Level);
            arrayLocationsToModify.RemoveAt(random);
            freeLocations--;
        }
    }

    /// <summary>
    /// Within the configured range, returns the DataLevel whose Level equals the argument, or null
    /// if that exact level has no entry. Above the highest configured level, it builds a new
    /// DataLevel from the highest one with CreateCopyNext. Example: configured levels 1 to 10;
    /// level 7 → the stored entry; level 12 → a new object built from level 10.
    /// </summary>
    public DataLevel GetDataLevel(int level)
    {
        DataLevel dataLevelBiggest = GetDataLevelBiggest();
        //If level in the list
        if (level <= dataLevelBiggest.Level)
        {
            for (int i = 0; i < _arrayLevels.Count; ++i)
            {
                if (_arrayLevels[i].Level == level)
                {
                    return _arrayLevels[i];
                }
            }
        }
        else //If level out of the list - multyply increase from the last one
        {
            DataLevel dataLevel = DataLevel.CreateCopyNext(level, dataLevelBiggest);

            return dataLevel;
        }

        return null;
    }

    /// <summary>
    /// Finds the largest Level value rather than taking the last element, so the data need not be
    /// sorted. _arrayLevels must be non-empty, since element 0 is read first.
    /// </summary>
    public DataLevel GetDataLevelBiggest()
    {
        DataLevel _dataLevel = _arrayLevels[0];
        for (int i = 1; i < _arrayLevels.Count; ++i)
        {
            if (_dataLevel.Level < _arrayLevels[i].Level)
            {
                _dataLevel = _arrayLevels[i];
            }
        }

        return _dataLevel;
    }

    /// <summary>
    /// Linear search with exact, case-sensitive string comparison; returns the first match or null.
    /// </summary>
    public DataLocation GetLocationByID(string locationID)
    {
        for (int i = 0; i < arrayLocations.Count; ++i)
        {
            if (arrayLocations[i].LocationID == locationID)
            {
                return arrayLocations[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Looked up on every access, so it returns null when the saved ID is not among the current
    /// locations.
    /// </summary>
    public DataLocation CurrentLocation => GetLocationByID(_locationID);

    /// <summary>
    /// This and the other ID getters below share one pattern: a linear scan that returns the first
    /// entry with a matching ID, or null when none matches.
    /// </summary>
    public DataChest GetChestByID(Chests chestID)
    {
        for (int i = 0; i < arrayChests.Count; ++i)
        {
            if (arrayChests[i].ChestID == chestID)
            {
                return arrayChests[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Searches arrayCharsAll, so enemy chars are found as well as shop chars.
    /// </summary>
    public DataChar GetCharByID(Chars charID)
    {
        for (int i = 0; i < arrayCharsAll.Count; ++i)
        {
            if (arrayCharsAll[i].CharID == charID)
            {
                return arrayCharsAll[i];
            }
        }
        return null;
    }

    public DataSpell GetSpellByID(Spells spellID)
    {
        for (int i = 0; i < arraySpells.Count; ++i)
        {
            if (arraySpells[i].SpellID == spellID)
            {
                return arraySpells[i];
            }
        }
        return null;
    }
    public DataWand GetWandByID(Wands wandID)
    {
        for (int i = 0; i < arrayWands.Count; ++i)
        {
            if (arrayWands[i].WandID == wandID)
            {
                return arrayWands[i];
            }
        }
        return null;
    }

    public DataSchool GetSchoolByID(Schools schoolID)
    {
        for (int i = 0; i < _arraySchools.Count; ++i)
        {
            if (_arraySchools[i].SchoolID == schoolID)
            {
                return _arraySchools[i];
            }
        }
        return null;
    }

    public DataPlayer Player => _dataPlayer;

    /// <summary>
    /// Hits pay the fixed value; any other HitType draws from Random.Range(min, max), which for
    /// ints excludes max. Example: min 10 and max 20 → a payout of 10 to 19. Any CharTypes other
    /// than boss or minion earns 0.
    /// </summary>
    public int GetWinCoins(HitType type, CharTypes charTypes)
    {
        int coins = 0;

        if (charTypes == CharTypes.Enemy_Boss)
        {
            if (type == HitType.HIT)
            {
                coins = _bossHit;
            }
            else
            {
                coins = UnityEngine.Random.Range(_bossKillMin, _bossKillMax);
            }
        }
        else if (charTypes == CharTypes.Enemy_Minion)
        {
            if (type == HitType.HIT)
            {
                coins = _minionHit;
            }
            else
            {
                coins = UnityEngine.Random.Range(_minionKillMin, _minionKillMax);
            }
        }

        return coins;
    }

    /// <summary>
    /// Doubles with each previous revive: base 50 with ReviveCount 0, 1 and 2 → 50, 100 and 200.
    /// </summary>
    public int ReviveCoins => _reviveCoins * (int)Mathf.Pow(2, Player.ReviveCount);

    /// <summary>
    /// Level is 1-based, so level 1 reads element 0. Level 0, or a level beyond the list length,
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public float CharMult(int level)
    {
        return GameStats.arrayCharStatsMultiplier[level - 1];
    }

    /// <summary>
    /// The first loop sums all weights, the draw falls between 0 and sum minus 1, and the second
    /// loop returns the first chest whose running total exceeds the draw. Example: weights 60, 30
    /// and 10 → sum 100; a draw of 75 gives running totals 60 then 90, so the second chest is
    /// chosen.
    /// </summary>
    public Chests GetRandomChestForAd()
    {
        int range = 0;

        for (int i = 0; i < _arrayDataChestsForAds.Count; ++i)
        {
            range += _arrayDataChestsForAds[i].possibility;
        }

        int random = UnityEngine.Random.Range(0, range);
        range = 0;

        for (int i = 0; i < _arrayDataChestsForAds.Count; ++i)
        {
            range += _arrayDataChestsForAds[i].possibility;
            if (random < range)
            {
                return _arrayDataChestsForAds[i].chestID;
            }
        }

        // Reached when the list is empty or every weight is zero.
        return Chests.NONE;
    }

    /// <summary>
    /// Maps each listed chest to a fixed index string; any other chest, including NONE, falls
    /// through to the same "9" that spells2 returns.
    /// </summary>
    public string ChestIDToIndex(Chests chestID)
    {
        if (chestID == Chests.SILVER)
        {
            return "1";
        }
        if (chestID == Chests.GOLD)
        {
            return "2";
        }
        if (chestID == Chests.PURPLE)
        {
            return "3";
        }
        if (chestID == Chests.characters1)
        {
            return "4";
        }
        if (chestID == Chests.characters2)
        {
            return "5";
        }
        if (chestID == Chests.charactersspells)
        {
            return "6";
        }
        if (chestID == Chests.characterswands)
        {
            return "7";
        }
        if (chestID == Chests.spells1)
        {
            return "8";
        }
        if (chestID == Chests.spells2)
        {
            return "9";
        }

        return "9";
    }

    /// <summary>
    /// Uses its own two-digit order, which differs from ChestIDToIndex: characters1 is "4" there
    /// but "05" here. Unlisted chests give "00".
    /// </summary>
    public string ChestIndexForAnalytics(Chests chestID)
    {
        if (chestID == Chests.SILVER)
        {
            return "01";
        }
        if (chestID == Chests.GOLD)
        {
            return "02";
        }
        if (chestID == Chests.PURPLE)
        {
            return "03";
        }
        if (chestID == Chests.charactersspells)
        {
            return "04";
        }
        if (chestID == Chests.characters1)
        {
            return "05";
        }
        if (chestID == Chests.characters2)
        {
            return "06";
        }
        if (chestID == Chests.characterswands)
        {
            return "07";
        }
        if (chestID == Chests.spells2)
        {
            return "08";
        }
        if (chestID == Chests.spells1)
        {
            return "09";
        }

        return "00";
    }

    //Buy
    public void MakeBuy(string inAppID)
    {
        // Turns a store product ID into its DataInAppAction via ManagerPurchase and applies the
        // action's rewards. It then records that a purchase happened, both in the field and in
        // PlayerPrefs. The product must have a matching action, since the lookup result is used
        // directly.
        DataInApp dataProduct = ManagerPurchase.Instance.GetDataInAppWithInAppID(inAppID);
        DataInAppAction dataInAppAction = GetDataInAppAction(dataProduct.inAppProduct);
        MakeInAppAction(dataInAppAction);

        _hasAtLeastOneInApp = true;
        PlayerPrefs.SetInt("HasAtLeastOneInApp", 1);
    }

    /// <summary>
    /// Returns the special offer to show on Saturday or Sunday, and null on any other day. The
    /// choice is stored in PlayerPrefs with a day count since 1970. It is kept until more than two
    /// days have passed, or until the stored offer is purchased or no longer found; then a new
    /// unpurchased special is drawn. Example: an offer stored on a Saturday is shown again on
    /// Sunday, and by the next weekend a new one is drawn. Returns null when no unpurchased special
    /// remains.
    /// </summary>
    public DataInAppAction GetSpecificSpecialOffer()
    {
        DateTime dateTime = DateTime.Now;
        var day = dateTime.DayOfWeek;

        if (day != DayOfWeek.Saturday && day != DayOfWeek.Sunday)
            return null;

        DataInAppAction _dataInAppAction;

        TimeSpan stamp = dateTime.Subtract(new DateTime(1970, 1, 1, 0, 0, 0));
        int specialLastTimeStemp = PlayerPrefs.GetInt("SpecialLastTimeStemp");
        if (specialLastTimeStemp == 0)
        {
            _dataInAppAction = GetRandomSpecialOffer();
            if (_dataInAppAction == null)
                return null;

            PlayerPrefs.SetString("SpecialOfferID", _dataInAppAction.product.ToString());
            PlayerPrefs.SetInt("SpecialLastTimeStemp", (int)stamp.TotalDays);
        }
        else
        {
            int days = (int)stamp.TotalDays - specialLastTimeStemp;
            if (2 < days)
            {
                _dataInAppAction = GetRandomSpecialOffer();
                if (_dataInAppAction == null)
                    return null;

                PlayerPrefs.SetString("SpecialOfferID", _dataInAppAction.product.ToString());
                PlayerPrefs.SetInt("SpecialLastTimeStemp", (int)stamp.TotalDays);
            }
            else
            {
                string id = PlayerPrefs.GetString("SpecialOfferID");
                // SpecialOfferID was written from product.ToString(), so a value stored by this
                // method parses back to the same InAppProduct.
                InAppProduct product = (InAppProduct)Enum.Parse(typeof(InAppProduct), id);
                _dataInAppAction = GetDataInAppAction(product);
                if (_dataInAppAction == null || _dataInAppAction.IsPurchased == true)
                {
                    _dataInAppAction = GetRandomSpecialOffer();
                    if (_dataInAppAction == null)
                        return null;

                    PlayerPrefs.SetString("SpecialOfferID", _dataInAppAction.product.ToString());
                    PlayerPrefs.SetInt("SpecialLastTimeStemp", (int)stamp.TotalDays);
                }

            }
        }

        return _dataInAppAction;
    }

    /// <summary>
    /// Picks uniformly among actions marked special that are not yet purchased; returns null when
    /// none remain.
    /// </summary>
    DataInAppAction GetRandomSpecialOffer()
    {
        List<DataInAppAction> _inAppActions = new List<DataInAppAction>();
        DataInAppAction _dataInAppAction;
        for (int i = 0; i < _arrayDataInAppAction.Count; ++i)
        {
            _dataInAppAction = _arrayDataInAppAction[i];
            if (_dataInAppAction.IsSpecial == true && _dataInAppAction.IsPurchased == false)
            {
                _inAppActions.Add(_dataInAppAction);
            }
        }

        if (_inAppActions.Count == 0)
        {
            return null;
        }

        _dataInAppAction = _inAppActions[UnityEngine.Random.Range(0, _inAppActions.Count)];

        return _dataInAppAction;
    }

    /// <summary>
    /// Returns the first shop-coins entry with the given ID, or null.
    /// </summary>
    public DataShopCoins GetDataShopCoins(ShopCoins shopCoinsID)
    {
        for (int i = 0; i < _arrayDataShopCoins.Count; ++i)
        {
            if (_arrayDataShopCoins[i].shopCoinsID == shopCoinsID)
            {
                return _arrayDataShopCoins[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Linear search over the actions built in InitContent; returns null for a product without an
    /// action.
    /// </summary>
    public DataInAppAction GetDataInAppAction(InAppProduct product)
    {
        for (int i = 0; i < _arrayDataInAppAction.Count; ++i)
        {
            if (_arrayDataInAppAction[i].product == product)
            {
                return _arrayDataInAppAction[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Applies each reward of the action in order. Item rewards parse the RewardValues name as a
    /// Chars, Wands or Spells name and open that item. The All rewards open every location, every
    /// char in arrayCharsAll (enemies included) or every spell. PERMANENT makes the matching player
    /// boost permanent, currency rewards add the stored value with a sound and an analytics event,
    /// and REMOVE_ADS calls the ads manager. Any other reward type does nothing.
    /// </summary>
    public void MakeInAppAction(DataInAppAction dataInAppAction)
    {
        List<DataPrice> _rewardsPurchased = dataInAppAction.ArrayDataPrice;
        for (int i = 0; i < _rewardsPurchased.Count; ++i)
        {
            DataPrice _dataPrice = _rewardsPurchased[i];
            if (_dataPrice.rewardType == RewardTypes.ItemChar)
            {
                // The RewardValues member's name must also be a Chars member name, or Enum.Parse
                // throws; the same holds for the wand and spell branches below.
                string charIDStr = _dataPrice.rewardValueID.ToString();
                Chars charID = (Chars)Enum.Parse(typeof(Chars), charIDStr);
                DataChar _dataChar = GetCharByID(charID);
                _dataChar.Open();
            }
            else if (_dataPrice.rewardType == RewardTypes.ItemWand)
            {
                string wandIDStr = _dataPrice.rewardValueID.ToString();
                Wands wandID = (Wands)Enum.Parse(typeof(Wands), wandIDStr);
                DataWand _dataWand = GetWandByID(wandID);
                _dataWand.Open();
            }
            else if (_dataPrice.rewardType == RewardTypes.ItemSpell)
            {
                string spellIDStr = _dataPrice.rewardValueID.ToString();
                Spells spellID = (Spells)Enum.Parse(typeof(Spells), spellIDStr);
                DataSpell _dataSpell = GetSpellByID(spellID);
                _dataSpell.Open();
            }
            else if (_dataPrice.rewardType == RewardTypes.AllLocation)
            {
                for (int j = 0; j < arrayLocations.Count; ++j)
                {
                    arrayLocations[j].Open();
                }
            }
            else if (_dataPrice.rewardType == RewardTypes.AllChars)
            {
                for (int j = 0; j < arrayCharsAll.Count; ++j)
                {
                    arrayCharsAll[j].Open();
                }
            }
            else if (_dataPrice.rewardType == RewardTypes.AllSpells)
            {
                for (int j = 0; j < arraySpells.Count; ++j)
                {
                    arraySpells[j].Open();
                }
            }
            else if (_dataPrice.rewardType == RewardTypes.PERMANENT)
            {
                // Any RewardValues other than the four permanent ones leaves _dataBoost null, so
                // nothing changes.
                DataBoost _dataBoost = null;
                if (_dataPrice.rewardValueID == RewardValues.Permanent_X2)
                {
                    _dataBoost = Player.GetBoostByID(Boosts.X2);
                }
                else if (_dataPrice.rewardValueID == RewardValues.Permanent_SHIELD)
                {
                    _dataBoost = Player.GetBoostByID(Boosts.SHIELD);
                }
                else if (_dataPrice.rewardValueID == RewardValues.Permanent_POWERSHOT)
                {
                    _dataBoost = Player.GetBoostByID(Boosts.POWERSHOT);
                }
                else if (_dataPrice.rewardValueID == RewardValues.Permanent_BIGWAND)
                {
                    _dataBoost = Player.GetBoostByID(Boosts.BIGWAND);
                }

                if (_dataBoost != null)
                {
                    _dataBoost.MakePermanent();
                }
            }
            else if (_dataPrice.rewardType == RewardTypes.RandCrystals)
            {
                ManagerSounds.PlayEffect("fx_addcrystals", 0f, 0f, false);
                Player.AddCrystals(_dataPrice.value);
                // The grant is tagged in analytics with the product's store ID, looked up through
                // InAppValue.
                ManagerAnalytics.Analytics_ResourceAdd("Crystals", _dataPrice.value, "iap", InAppValue.GetInApp(dataInAppAction.product).InAppID);
            }
            else if (_dataPrice.rewardType == RewardTypes.RandCoins)
            {
                ManagerSounds.PlayEffect("fx_addcoins", 0f, 0f, false);
                Player.AddCoins(_dataPrice.value);
                ManagerAnalytics.Analytics_ResourceAdd("Coins", _dataPrice.value, "iap", InAppValue.GetInApp(dataInAppAction.product).InAppID);

            }
            else if (_dataPrice.rewardType == RewardTypes.REMOVE_ADS)
            {
                ManagerAds.Instance.RemoveAds();
            }
        }
    }

    public DataGameStats GameStats => _dataGameStats;

    /// <summary>
    /// Level-difference settings from the inspector, exposed read-only.
    /// </summary>
    public int CharLevelDiff => _charLevelDiff;

    public int WandLevelDiff => _wandLevelDiff;

    public int SpellLevelDiff => _spellLevelDiff;

    public Chars RateRewardCharId => _rateRewardCharId;

    /// <summary>
    /// Each of the four stats getters scans its list and returns the first entry whose stats type
    /// matches, or null when the data has no such type.
    /// </summary>
    public DataEnemyBaseStats GetEnemyStats(CharStatsType charStatsType)
    {
        foreach (DataEnemyBaseStats stats in arrayDataEnemyStats)
        {
            if (stats.charStatsType == charStatsType)
            {
                return stats;
            }
        }

        return null;
    }
    public DataHeroBaseStats GetHeroStats(CharStatsType charStatsType)
    {
        foreach (DataHeroBaseStats stats in arrayDataHeroStats)
        {
            if (stats.charStatsType == charStatsType)
            {
                return stats;
            }
        }

        return null;
    }
    public DataWandBaseStats GetWandStats(WandStatsType wandStatsType)
    {
        foreach (DataWandBaseStats stats in arrayDataWandStats)
        {
            if (stats.wandStatsType == wandStatsType)
            {
                return stats;
            }
        }

        return null;
    }
    public DataSpellBaseStats GetSpellStats(SpellStatsType spellStatsType)
    {
        foreach (DataSpellBaseStats stats in arrayDataSpellStats)
        {
            if (stats.spellStatsType == spellStatsType)
            {
                return stats;
            }
        }

        return null;
    }
}
