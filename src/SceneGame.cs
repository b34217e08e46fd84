/*
 * Runs one play session of a side-scrolling shooter as a single scene-wide instance. Start loads
 * the location's background and fills an inactive enemy pool, wires the callbacks from the player,
 * the attack button, the finish screen and the chests, and then starts either the tutorial or a
 * normal game. Update advances according to the static gameState: it spawns enemies from the pool
 * at intervals that shrink over the level, moves line chests along the level bar, and levels up
 * once time has run out and no active enemies remain. Enemy and player callbacks turn kills into
 * coins, combos, task progress and game over. Revive and the finish screen reuse the same setup
 * steps as NewGame.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SceneGame : MonoBehaviour {

    /// <summary>
    /// Static, so it is shared with any code that reads SceneGame.gameState. It starts at NONE, and
    /// Update does nothing until NewGame, Revive or TutorialGame moves it on.
    /// </summary>
    public static GameState gameState = GameState.NONE;

    public RectTransform RT_TopContent;
    public GameObject TouchCover;

    public AnimationCurve curveBlast;
    public AnimationCurve curveFadeOut;
    public float blastSpeed;

    public GameObject GO_Content;
    public GameObject Image_Shadow;

    public GameObject UI_Game;
    public GameObject UI_Start;
    public GameObject UI_GameParams;

    public SceneFinish sceneFinish;

    public Transform Point_Tower_BottomLeft;
    public Transform Point_Tower_TopLeft;
    public Transform Point_Tower_BottomRight;
    public Transform Point_Tower_TopRight;

    /// <summary>
    /// Slot in _arrayKills for the current touch. It starts at -1 so that the first touch-down
    /// moves it to slot 0.
    /// </summary>
    int _touchIndex;
    /// <summary>
    /// Kill count for each touch slot. The player receives the slot index on touch-down, and a
    /// killed enemy's LastBulletID indexes back into this array, so kills made by one touch are
    /// counted together.
    /// </summary>
    int[] _arrayKills;
    /// <summary>
    /// Size of the _arrayKills ring. It is set to 30 in Start, and the touch index wraps back to 0
    /// once it reaches this value.
    /// </summary>
    int _touchSaves;

    public GameObject Panel_PlayerStats;
    public PanelChestsButton Panel_Chests;
    public PanelCoins Panel_Coins;
    public PanelBoosts Panel_Boosts;
    public PanelLevel Panel_Level;
    public PanelLevelUp Panel_LevelUp;
    public PanelTask Panel_Task;

    /// <summary>
    /// Distance the player starts to the left of Point_PlayerDefault; the player is then scrolled
    /// forward by this same distance.
    /// </summary>
    public float replayXOffsetTotal;
    float _replayXOffsetCount;
    int _touchState;
    /// <summary>
    /// Run of consecutive head kills. A body kill and each new game or revive reset it to 0.
    /// </summary>
    int _headShots;

    public Transform Point_PlayerDefault;
    public GameObject prefabEnemy;
    public ItemPlayer itemPlayer;
    public ItemShield Item_Shield;
    public GameObject Item_CoinsText;

    public List<Transform> arrayEnemyPoints;
    ItemEnemyNew _itemEnemyTutorial;
    /// <summary>
    /// Enemies currently in play. Update drops dead ones from the front of this list back into the
    /// pool.
    /// </summary>
    public List<ItemEnemyNew> _arrayItemEnemy;
    /// <summary>
    /// Pool of inactive, disabled enemies that spawns are drawn from and killed enemies are
    /// returned to.
    /// </summary>
    public List<ItemEnemyNew> _arrayItemEnemyLib;
    [SerializeField]
    ItemChestToTake _itemChestFromLine;
    [SerializeField]
    ItemChestToTake _itemChestForTask;

    public BaseBackground background;

    public DataLevel _currentDataLevel;
    public DataLocation dataLocation;

    public GameObject prefabChest;

    public GameObject prefabPanelBoostsInGame;
    PanelBoostsInGame _panelBoostsInGame;

    public GameTutorial Game_Tutorial;
    public ButtonAttack Button_Attack;

    /// <summary>
    /// Cleared at every game start and revive. Set to true when Update performs a level up.
    /// </summary>
    public bool levelUpped;

    /// <summary>
    /// Combo statistics. NewGame resets all four counters, and CallBackEnemy increases them.
    /// </summary>
    public int countLethalKills;
    public int countDoubleKills;
    public int countTripleKills;
    public int countComboCoins;

    /// <summary>
    /// Length of the current level in seconds, taken from the level data's Time.
    /// </summary>
    float _levelTotalTime;
    /// <summary>
    /// Seconds played in the current level. Revive does not reset it, so a revived run continues
    /// where the level stopped.
    /// </summary>
    float _levelTimeValue;
    [SerializeField]
    float _nextEnemySpawnTime;

    /// <summary>
    /// Static speed given to the background on every start, revive and level up. Start sets it from
    /// the game stats' flyingSpeed.
    /// </summary>
    public static float GameSpeed;

    public DataGameStats _dataGameStats;

    public SceneGame() {
    }

    //------------start-----------------

    private void Awake() {
        // This keeps a single instance: a duplicate destroys itself and leaves _instance as it is.
        if (_instance != null && _instance != this) {
            Destroy(this.gameObject);
            return;
        }

        _instance = this;

        // The finish screen starts hidden and is shown only through GameOver or NormalFinish.
        sceneFinish.Hide();

        _tutorialTime = 0;
    }

    void Start() {
        if (ButtonAds.Instance != null) {
            ButtonAds.Instance.SetPlaceY(true);
        }

        _touchIndex = -1;
        _touchSaves = 30;
        // Sizes the kill ring to _touchSaves entries, so 30 touches can be told apart before slots
        // are reused.
        _arrayKills = new int[_touchSaves];

        ManagerAds.Instance.ShowBanner();

        ManagerGame.gameStage++;

        UI_Start.SetActive(true);
        UI_GameParams.SetActive(true);

        _arrayItemEnemy = new List<ItemEnemyNew>();
        _arrayItemEnemyLib = new List<ItemEnemyNew>();

        _dataGameStats = ManagerGame.Instance.GameStats;

        // The player reports "Ready" when it has finished moving into place, and that switches the
        // state to GAME.
        itemPlayer.CallBackAction = (string action) => {
            if(action == "Ready") {
                PlayerReady();
            }
        };

        // The attack button sends 1 for press and any other value for release. These map onto the
        // same handlers as a touch.
        Button_Attack.CallBackAttack = (int value) => {
            if(value == 1) {
                Trigger_TouchDown();
            } else {
                Trigger_TouchUp();
            }
        };

        // Replay on the finish screen starts a fresh game from level data. Continue revives and
        // keeps the current level time.
        StartCoroutine(sceneFinish.SetCallback((string action) => {
            if(action == "Replay") {
                UI_Start.SetActive(false);
                NewGame();
            } else if(action == "Continue") {
                Revive();
            }
        }));

        StartCoroutine(ControllerCoinParticles.Instance.SetCallback(() => {
            Panel_Coins.UpdateContent();
        }));

        if(DoorsGlobal.Instance != null) {
            DoorsGlobal.Instance.Open();
        }

        // With GameParams in use, the location and the player's character, wand and spell come
        // from GameParams, and the game waits for the start button. Without it, they come from the
        // saved player and the game starts at once.
        if(GameParams.Instance.usingParams) {
            LoadScene(GameParams.Instance.locationID);
            itemPlayer.SetData(GameParams.Instance.playerCharID, GameParams.Instance.playerWandID, GameParams.Instance.playerSpellID);
        } else {
            LoadScene(ManagerGame.Instance.CurrentLocation.LocationID);
            itemPlayer.SetData(ManagerGame.Instance.Player.CharID, ManagerGame.Instance.Player.WandID, ManagerGame.Instance.Player.SpellID);
        }

        // Coin particles fly to the coins panel. Once they arrive, the panel is refreshed by the
        // callback above.
        ControllerCoinParticles.Instance.finalPoint = Panel_Coins.transform.position;

        GameSpeed = _dataGameStats.flyingSpeed;

        StartCoroutine(_itemChestFromLine.SetCallback((ItemChestToTake itemChestToTake) => {
            _itemChestFromLine.Hide();
            Panel_Chests.UpdateChestCount();
        }));
        // Both chest items are hidden right after their callbacks are registered, so neither shows
        // before it is awarded.
        _itemChestFromLine.Hide();

        StartCoroutine(_itemChestForTask.SetCallback((ItemChestToTake itemChestToTake) => {
            _itemChestForTask.Hide();
            Panel_Chests.UpdateChestCount();
        }));
        _itemChestForTask.Hide();

        // Runs when the tutorial reports that it is finished. It leaves tutorial mode, forgets the
        // tutorial enemy and starts a normal game.
        Game_Tutorial.CallBack = () => {
            _itemEnemyTutorial = null;
            tutorialMode = false;
            NewGameAfterTutorial();
        };

        if(!GameParams.Instance.usingParams) {
            Trigger_ButtonClick_Start();
        }
    }

    public void Trigger_ButtonClick_Start() {
        UI_Start.SetActive(false);
        UI_GameParams.SetActive(false);

        // The flag is written by TutorialDone. Until it equals 1, pressing start plays the
        // tutorial instead of a game.
        if(PlayerPrefs.GetInt("TutorialDone") == 1) {
            NewGame();
        } else {
            TutorialGame();
        }
    }

    public void NewGame() {
        if(ButtonAds.Instance != null) {
            ButtonAds.Instance.Close(false);
        }

        // Active enemies from a previous run go back into the pool before anything new is spawned.
        RemoveAllEnemies();

        Panel_PlayerStats.SetActive(true);

        levelUpped = false;

        countLethalKills = 0;
        countDoubleKills = 0;
        countTripleKills = 0;
        countComboCoins = 0;

        _touchIndex = -1;

        ManagerGame.Instance.Player.NewGame();

        Panel_Boosts.Activate();
        Panel_Chests.UpdateChestCount();
        Panel_Boosts.IsGame();

        _currentDataLevel = ManagerGame.Instance.CurrentLevel.CurrentDataLevel;
        Panel_Level.SetData(_currentDataLevel);

        Panel_Chests.ToGame();
        Panel_Task.SetData(ManagerGame.Instance.CurrentLocation.DataLiveTask);

        float scrollPlayer = Point_PlayerDefault.position.x;

        _replayXOffsetCount = replayXOffsetTotal;

        // Example: with the default point at x = 0 and replayXOffsetTotal = 5, the player appears
        // at x = -5, raised by 0.3, and ScrollOne then moves it 5 units to the right.
        Vector3 point = new Vector3(scrollPlayer - _replayXOffsetCount, Point_PlayerDefault.position.y, Point_PlayerDefault.position.z);
        point.y += 0.3f;
        itemPlayer.Activate(point);

        float scrollDistance = _replayXOffsetCount;
        // The camera values computed here are passed to ScrollOne, and ScrollOne uses only the
        // scroll distance.
        float player_movingTime = scrollDistance / itemPlayer.moveSpeed;
        float scrollCamera = ManagerParams.CameraHalfWidth * 2;
        float cameraSpeed = scrollCamera / player_movingTime;

        // One enemy is spawned straight away, so the field is not empty while the first spawn
        // interval counts down.
        CreateEnemyInstance();

        _headShots = 0;

        Panel_Chests.GetComponent<FadeAnimator>().FadeIn();
        Panel_Coins.GetComponent<FadeAnimator>().FadeIn();
        Panel_Boosts.GetComponent<FadeAnimator>().FadeIn();
        Panel_Level.Animate(3);

        ScrollOne(scrollDistance, scrollCamera, cameraSpeed);

        background.ActivateActions();
        background.StartMove();
        background.speedMove = GameSpeed;

        _levelTotalTime = _currentDataLevel.Time;
        _levelTimeValue = 0;

        // With _levelTimeValue at 0, percent is 0, so the first spawn waits the full
        // EnemyStartInterval.
        float duration = _currentDataLevel.EnemyStartInterval - _currentDataLevel.EnemyEndInterval;
        float percent = _levelTimeValue / _levelTotalTime;
        _nextEnemySpawnTime = _currentDataLevel.EnemyStartInterval - duration * percent;

        // GAME is set last, after ScrollOne has set MOVING, so play begins in the GAME state.
        gameState = GameState.GAME;
    }

    /// <summary>
    /// Resumes after game over at the cost of ReviveCoins. It keeps the current level data and
    /// elapsed level time, and it leaves the enemies from the failed run in play.
    /// </summary>
    public void Revive() {
        if(ButtonAds.Instance != null) {
            ButtonAds.Instance.Close(false);
        }

        Panel_PlayerStats.SetActive(true);

        levelUpped = false;

        _touchIndex = -1;

        // The analytics event is tagged with the revive count from before AddRevive increments it.
        ManagerAnalytics.Analytics_ResourceRemove("Coins", ManagerGame.Instance.ReviveCoins, "revive", "revive_" + ManagerAnalytics.IntToString(ManagerGame.Instance.Player.ReviveCount));
        ManagerGame.Instance.Player.SubCoins(ManagerGame.Instance.ReviveCoins);
        Panel_Coins.UpdateContent();
        ManagerGame.Instance.Player.AddRevive();

        Panel_Boosts.Activate();
        Panel_Chests.UpdateChestCount();

        Panel_Chests.ToGame();

        sceneFinish.Hide();

        Panel_Level.SetToGameState();
        Panel_Boosts.IsGame();
        Panel_Task.SetData(ManagerGame.Instance.CurrentLocation.DataLiveTask);

        float scrollPlayer = Point_PlayerDefault.position.x;

        _replayXOffsetCount = replayXOffsetTotal;

        Vector3 point = new Vector3(scrollPlayer - _replayXOffsetCount, Point_PlayerDefault.position.y, Point_PlayerDefault.position.z);
        point.y += 0.3f;
        itemPlayer.Activate(point);

        float scrollDistance = _replayXOffsetCount;
        float player_movingTime = scrollDistance / itemPlayer.moveSpeed;
        float scrollCamera = ManagerParams.CameraHalfWidth * 2;
        float cameraSpeed = scrollCamera / player_movingTime;

        CreateEnemyInstance();

        _headShots = 0;

        Panel_Chests.GetComponent<FadeAnimator>().FadeIn();
        Panel_Coins.GetComponent<FadeAnimator>().FadeIn();
        Panel_Boosts.GetComponent<FadeAnimator>().FadeIn();

        ScrollOne(scrollDistance, scrollCamera, cameraSpeed);

        background.ActivateActions();
        background.StartMove();
        background.speedMove = GameSpeed;

        // Because _levelTimeValue is kept, the spawn interval resumes at the point the level had
        // reached. For example, halfway through a 3 s to 1 s level it is 2 s.
        float duration = _currentDataLevel.EnemyStartInterval - _currentDataLevel.EnemyEndInterval;
        float percent = _levelTimeValue / _levelTotalTime;
        _nextEnemySpawnTime = _currentDataLevel.EnemyStartInterval - duration * percent;

        gameState = GameState.GAME;
    }

    /// <summary>
    /// Freezes play by switching to FINISH. It saves the boost values and opens the finish screen
    /// with the current score.
    /// </summary>
    public void GameOver() {
        _headShots = 0;

        gameState = GameState.FINISH;

        // Progress is reported as a whole percentage of the level bar: a lineScale of 0.456 gives
        // 45.
        ManagerAnalytics.Analytics_ProgressionFail(ManagerGame.Instance.Player.Level, (int)(lineScale * 100));

        // The boosts panel, blocked by CallBackPlayer on game over, is unblocked 20 seconds later.
        StartCoroutine(DelayActivateBoost());

        UI_Start.SetActive(false);
        UI_GameParams.SetActive(false);

        Panel_Level.Animate(2);

        ManagerGame.Instance.Player.SaveBoostValues();

        Panel_Level.SetToFinishState();

        Dictionary<string, object> dicData = new Dictionary<string, object>();
        dicData.Add("CurrentScore", ManagerGame.Instance.Player.CurrentScore);
        sceneFinish.Activate(dicData);
    }

    /// <summary>
    /// Unblocks the boosts panel after a 20-second wait. The coroutine runs on this component.
    /// </summary>
    IEnumerator DelayActivateBoost() {
        yield return new WaitForSeconds(20f);
        Panel_Boosts.Block(false);
    }

    /// <summary>
    /// Fills the enemy pool for the location and loads its background prefab by location ID. It
    /// must run before any spawn, because spawns only draw from the pool.
    /// </summary>
    void LoadScene(string locationID) {
        dataLocation = ManagerGame.Instance.GetLocationByID(locationID);

        if(background != null) {
            Destroy(background);
            background = null;
        }

        DataChar data;
        Chars enemyID;
        foreach (DataCharPossibility item in dataLocation.arrayCharPossibilities) {
            enemyID = item.enemyID;
            data = ManagerGame.Instance.GetCharByID(enemyID);

            if(data.CharType == CharTypes.Enemy_Boss) {
                CreateEnemy(enemyID);
            } else {
                // Regular enemies get one pooled copy per full 10 percent of their possibility.
                // For example, 35 gives (int)3.5 = 3 copies, and anything below 10 gives none.
                // Bosses always get exactly one copy.
                int possibility = (int)(10 * item.possibility / 100f);
                for (int i = 0; i < possibility; i++) {
                    CreateEnemy(enemyID);
                }

            }
        }

        // The background prefab is looked up in Resources at Locations/Game/Prefabs/Background_
        // followed by the location ID.
        GameObject backgroundGO = Resources.Load<GameObject>("Locations/Game/Prefabs/Background_" + locationID);
        backgroundGO = Instantiate(backgroundGO, transform);
        backgroundGO.transform.position = new Vector3(-ManagerParams.CameraHalfWidth, -13.2f, 0);
        background = backgroundGO.GetComponent<BaseBackground>();
        background.InitContent();

        GameMusic.Instance.PlayMusic1();
    }

    /// <summary>
    /// Iterates backwards so that RemoveAt does not shift the entries still to be visited. Each
    /// enemy is disabled before it rejoins the pool.
    /// </summary>
    void RemoveAllEnemies() {
        if(_arrayItemEnemy != null) {
            ItemEnemyNew itemEnemyNew;
            for (int i = _arrayItemEnemy.Count - 1; i >= 0; i--) {
                itemEnemyNew = _arrayItemEnemy[i];
                itemEnemyNew.Disable();
                _arrayItemEnemyLib.Add(itemEnemyNew);
                _arrayItemEnemy.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Instantiates an enemy under this object with its character's default wand and spell, adds it
    /// to the pool and disables it.
    /// </summary>
    ItemEnemyNew CreateEnemy(Chars charID) {
        DataChar dataChar = ManagerGame.Instance.GetCharByID(charID);
        Wands wandID = dataChar.DefaultWandID;
        Spells spellID = dataChar.DefaultSpellID;

        GameObject enemyInstance = Instantiate(prefabEnemy, transform);
        ItemEnemyNew itemEnemy = enemyInstance.GetComponent<ItemEnemyNew>();
        _arrayItemEnemyLib.Add(itemEnemy);
        itemEnemy.SetData(charID, wandID, spellID);
        itemEnemy.Disable();

        return itemEnemy;
    }

    /// <summary>
    /// Takes the first pooled enemy with the given character ID out of the pool. If there is none,
    /// it creates one and removes it again, because CreateEnemy appends the new enemy at the end of
    /// the pool.
    /// </summary>
    ItemEnemyNew GetEnemy(Chars charID) {
        ItemEnemyNew itemEnemy = null;
        for (int i = 0; i < _arrayItemEnemyLib.Count; i++) {
            itemEnemy = _arrayItemEnemyLib[i];

            if(itemEnemy.dataChar.CharID == charID) {
                _arrayItemEnemyLib.RemoveAt(i);
                return itemEnemy;
            }
        }

        itemEnemy = CreateEnemy(charID);
        _arrayItemEnemyLib.RemoveAt(_arrayItemEnemyLib.Count - 1);

        return itemEnemy;
    }

    /// <summary>
    /// Moves a random pooled enemy into play at a random height on the left or right tower. It
    /// returns null when the pool is empty, so a spawn is then silently skipped.
    /// </summary>
    ItemEnemyNew CreateEnemyInstance() {
        if(_arrayItemEnemyLib.Count == 0) {
            return null;
        }

        int index = UnityEngine.Random.Range(0, _arrayItemEnemyLib.Count);
        ItemEnemyNew item = _arrayItemEnemyLib[index];
        _arrayItemEnemy.Add(item);
        _arrayItemEnemyLib.RemoveAt(index);

        float spawnY;
        // The integer overload of Random.Range excludes its upper bound, so this is a 50/50 choice
        // between 0 and 1. The float overload below picks any height between the tower's bottom
        // and top points.
        if(UnityEngine.Random.Range(0, 2) == 1) {
            spawnY = UnityEngine.Random.Range(Point_Tower_BottomRight.position.y, Point_Tower_TopRight.position.y);
            item.Activate(new Vector3(Point_Tower_BottomRight.position.x, spawnY, 0));
        } else {
            spawnY = UnityEngine.Random.Range(Point_Tower_BottomLeft.position.y, Point_Tower_TopLeft.position.y);
            item.Activate(new Vector3(Point_Tower_BottomLeft.position.x, spawnY, 0));
        }

        return item;
    }

    /// <summary>
    /// Starts the player's walk-in and marks the scene as MOVING.
    /// </summary>
    public void ScrollOne(float scrollPlayer, float scrollCamera, float speedCamera) {
        itemPlayer.ScrollBy(scrollPlayer);

        gameState = GameState.MOVING;
    }

    /// <summary>
    /// Invoked through the player's "Ready" callback.
    /// </summary>
    void PlayerReady() {
        gameState = GameState.GAME;
    }

    /// <summary>
    /// Hides the finish screen and the game UI, but not through sceneFinish.Hide, which
    /// NormalFinish later reverses.
    /// </summary>
    public void MakeBlankFinish() {
        Panel_Task.Hide();
        Panel_Level.Hide();
        UI_Game.SetActive(false);
        Image_Shadow.SetActive(false);

        sceneFinish.JustHide();
    }

    /// <summary>
    /// Restores what MakeBlankFinish hid, then shows the finish screen again.
    /// </summary>
    public void NormalFinish() {
        Panel_Task.Show();
        Panel_Level.Show();
        UI_Game.SetActive(true);
        // The shadow image is kept off only for the sea background, whose instance is named
        // Background_Sea(Clone).
        if(background.gameObject.name != "Background_Sea(Clone)") {
            Image_Shadow.SetActive(true);
        }

        sceneFinish.Show();
    }

    /// <summary>
    /// Both screen positions are turned into camera-local points with z set to 10, and the chest
    /// then flies from the task panel to the chests icon.
    /// </summary>
    void TaskChestGo(Chests chestID) {
        ManagerSounds.PlayEffect("fx_success1");

        Vector3 point = Camera.main.transform.InverseTransformPoint(Panel_Task.transform.position);
        point.z = 10f;
        _itemChestForTask.SetChest(chestID, point);
        ManagerGame.Instance.Player.AddChestForTask(Panel_Task.dataLiveTask);
        point = Camera.main.transform.InverseTransformPoint(Panel_Chests.GO_Icon.transform.position);
        point.z = 10f;
        _itemChestForTask.AnimateAwardTask(point);
    }

    /// <summary>
    /// Handles "Hit", "Killed_Head" and "Killed_Body" from an enemy, and only while the state is
    /// GAME. Coins come from the hit type and the enemy type, doubled while the X2 boost is active.
    /// </summary>
    public void CallBackEnemy(string message, ItemEnemyNew itemEnemy) {
        if(gameState != GameState.GAME) {
            return;
        }

        bool isKilled = false;
        int coins = 0;
        int boostX2Value = ManagerGame.Instance.Player.dataBoostX2.State == BoostState.ACTIVE ? 2 : 1;
        if(message == "Hit") {
            coins = ManagerGame.Instance.GetWinCoins(HitType.HIT, itemEnemy.dataChar.CharType) * boostX2Value;
        } else if(message == "Killed_Head") {
            isKilled = true;
            EnemyKilled(itemEnemy);
            _headShots++;
            coins = ManagerGame.Instance.GetWinCoins(HitType.KILL, itemEnemy.dataChar.CharType) * boostX2Value;
            ManagerAnalytics.Analytics_ResourceAdd("Coins", coins, "kill", "Head");
        } else if(message == "Killed_Body") {
            isKilled = true;
            EnemyKilled(itemEnemy);
            _headShots = 0;
            coins = ManagerGame.Instance.GetWinCoins(HitType.KILL, itemEnemy.dataChar.CharType) * boostX2Value;
            ManagerAnalytics.Analytics_ResourceAdd("Coins", coins, "kill", "body");
        }

        if(boostX2Value == 2) {
            ControllerCombo.Instance.Play2X();
        }

        if(isKilled) {
            // Counts this kill against the touch that fired the killing bullet.
            _arrayKills[itemEnemy.LastBulletID]++;

            int hitCount = _arrayKills[itemEnemy.LastBulletID];

            // A first kill counts as lethal only when AllBulletsSame is true. A second kill from
            // the same touch shows three times the coins, and a third or later shows seven times.
            // For example, with base coins of 5, a second kill records 15 in countComboCoins.
            if(hitCount == 1 && itemEnemy.AllBulletsSame()) {
                ManagerSounds.PlayEffect("fx_bonushit");

                countLethalKills++;
                countComboCoins += coins;
                ControllerCombo.Instance.ComboLethal(itemEnemy.transform.position, coins);
            } else if(hitCount == 2) {
                ManagerSounds.PlayEffect("fx_bonushit");

                countDoubleKills++;
                countComboCoins += coins * 3;
                ControllerCombo.Instance.ComboDouble(itemEnemy.transform.position, coins * 3);
            } else if(3 <= hitCount) {
                ManagerSounds.PlayEffect("fx_bonushit");

                countTripleKills++;
                countComboCoins += coins * 7;
                ControllerCombo.Instance.ComboTriple(itemEnemy.transform.position, coins * 7);
            }

            // Random.Range(1, 3) returns 1 or 2, which picks one of two death sounds.
            ManagerSounds.PlayEffect("char_death_" + UnityEngine.Random.Range(1, 3));
        }

        // Only the base coin amount is added here. The combo multiples go to countComboCoins and
        // to the combo display.
        ManagerGame.Instance.Player.AddCoinsFromHit(coins);

        ControllerCoinParticles.Instance.Activate(itemEnemy.transform.position, coins, Panel_Coins.transform.position);
    }

    /// <summary>
    /// In tutorial mode, a kill only completes the tutorial and skips the task and score handling.
    /// </summary>
    void EnemyKilled(ItemEnemyNew itemEnemy) {
        if(tutorialMode) {
            TutorialDone();
            return;
        }

        DataTaskLive dataLiveTask = ManagerGame.Instance.CurrentLocation.DataLiveTask;
        // AddKill returns true when the task panel needs to change. The panel blinks on progress,
        // or finishes and sends its chest when the task reaches FINISHED.
        bool needReDraw = dataLiveTask.AddKill(itemEnemy.dataChar.CharID);
        if(needReDraw) {
            if(dataLiveTask.State == TaskState.FINISHED) {
                Panel_Task.Finish();
                TaskChestGo(dataLiveTask.ChestID);
            } else {
                Panel_Task.Blink();
            }
        }

        bool addScore = ManagerGame.Instance.Player.AddScore();
        if(addScore) {
        }
    }

    /// <summary>
    /// On "GameOver" the boosts panel leaves game mode and is blocked, and GameOver runs after a
    /// 0.4 second delay.
    /// </summary>
    public void CallBackPlayer(string message, string value, ItemBullet itemBullet = null) {
        if(message == "GameOver") {
            Panel_Boosts.IsGame(false);
            Panel_Boosts.Block();

            ManagerTime.Instance.Delay(0.4f, () => {
                GameOver();
            });
        }
    }

    /// <summary>
    /// Rebuilds, on each touch-down, a snapshot of the active enemies whose health bar shows the
    /// maximum health.
    /// </summary>
    void GetFullHealthEnemies() {
        if(_arrayFullHealthEnemies == null) {
            _arrayFullHealthEnemies = new List<ItemEnemyNew>();
        }
        _arrayFullHealthEnemies.Clear();

        ItemEnemyNew itemEnemyNew;
        int i = 0;
        for (; i < _arrayItemEnemy.Count; i++) {
            itemEnemyNew = _arrayItemEnemy[i];
            if(itemEnemyNew.Panel_HealthBar.healthMax == itemEnemyNew.Panel_HealthBar.healthValue) {
                _arrayFullHealthEnemies.Add(itemEnemyNew);
            }
        }
    }

    /// <summary>
    /// Reports whether an enemy was at full health in the last touch-down snapshot, by reference
    /// comparison.
    /// </summary>
    bool CheckIfFullHealthKilled(ItemEnemyNew itemEnemyNew) {
        for (int i = 0; i < _arrayFullHealthEnemies.Count; i++) {
            if(_arrayFullHealthEnemies[i] == itemEnemyNew) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Opens a new touch slot in the kill ring and clears its count. Where CyroviaVersion is set,
    /// it aims and fires here, once per touch.
    /// </summary>
    public void Trigger_TouchDown() {
        GetFullHealthEnemies();

        _killCount = 0;
        _touchIndex++;
        // Example: after slot 29, _touchIndex becomes 30, which equals _touchSaves, so it wraps to
        // 0 and that slot's old count is overwritten.
        if(_touchSaves <= _touchIndex) {
            _touchIndex = 0;
        }
        _arrayKills[_touchIndex] = 0;

        _touchDown = true;
        if(ManagerParams.CyroviaVersion) {
            itemPlayer.SetArmAngle(Input.mousePosition);
            itemPlayer.TouchDown(_touchIndex);
        }
        Game_Tutorial.HideFinger();
    }

    public void Trigger_TouchUp() {
        _touchDown = false;
        itemPlayer.TouchUp();
    }

    /// <summary>
    /// Creates the in-game boosts panel on first use and reuses it afterwards, so its callback is
    /// registered only once. During play it pauses the game. On the finish screen it opens in
    /// finish mode and leaves the state at FINISH.
    /// </summary>
    public PanelBoostsInGame CreatePanelBoosts(bool isFinish) {
        Panel_Boosts.Pause();

        if(_panelBoostsInGame == null) {
            GameObject go = Instantiate(prefabPanelBoostsInGame, GO_Content.transform);
            _panelBoostsInGame = go.GetComponent<PanelBoostsInGame>();
            _panelBoostsInGame.CallBack = (string action) => {
                if(action == "Replay") {
                    Panel_Boosts.Continue();
                    NewGame();
                } else if(action == "Continue") {
                    Panel_Boosts.Continue();
                    gameState = GameState.GAME;
                } else if(action == "Boost") {
                    Panel_Boosts.Continue();
                    gameState = GameState.GAME;
                } else if(action == "CloseOnFinish") {
                    sceneFinish.Show();
                }
            };
        }
        if(gameState == GameState.FINISH) {
            _panelBoostsInGame.Activate(true);
        } else {
            gameState = GameState.PAUSE;
            _panelBoostsInGame.Activate();
        }

        return _panelBoostsInGame;
    }

    /// <summary>
    /// Returns the active enemy whose direction from the wand is closest to straight ahead along
    /// +x, or null if no enemies are active.
    /// </summary>
    public Transform GetTargetEnemy(Vector3 wandPoint) {
        float minAngle = 1000;
        Transform enemyTransform = null;

        for (int i = 0; i < _arrayItemEnemy.Count; i++) {
            Vector2 vector = _arrayItemEnemy[i].transform.position - wandPoint;
            // The two negations cancel, and the absolute value gives the angle from the +x axis in
            // degrees, from 0 to 180. For example, an enemy at (4, 1) from the wand gives about 14
            // degrees, which beats (3, 3) at 45.
            float angle = Mathf.Atan2(-vector.y, vector.x) * Mathf.Rad2Deg * -1;
            angle = Mathf.Abs(angle);

            if(angle < minAngle) {
                minAngle = angle;
                enemyTransform = _arrayItemEnemy[i].transform;
            }
        }
        return enemyTransform;
    }

    public void Trigger_ButtonClick_GameOver() {
        itemPlayer.KillPlayer();
    }

    /// <summary>
    /// Dispatches on gameState each frame. NONE and PAUSE do nothing, FINISH only animates enemies,
    /// the tutorial runs its own reduced loop, and every other state runs full play.
    /// </summary>
    private void Update() {
        if(GameState.NONE == gameState || gameState == GameState.PAUSE) {
            return;
        }

        // After game over, enemies keep receiving frame calls with 0 and false, while timers,
        // spawns, the player and the background stop.
        if(gameState == GameState.FINISH) {
            for (int i = 0; i < _arrayItemEnemy.Count; i++) {
                _arrayItemEnemy[i].EnterFrame(0, false);
            }
            return;
        }

        // The tutorial has no level timer or spawning. Only the tutorial enemy, the player and the
        // background are updated.
        if(tutorialMode) {
            _tutorialTime += Time.deltaTime;
            if(_itemEnemyTutorial != null) {
                _itemEnemyTutorial.EnterFrame();
            }
            itemPlayer.EnterFrame();
            background.EnterFrame();
            // On platforms other than the one selected by CyroviaVersion, aiming follows the
            // pointer every frame while the touch is held. On that one, aiming happens once on
            // touch-down.
            if(_touchDown && !ManagerParams.CyroviaVersion) {
                itemPlayer.SetArmAngle(Input.mousePosition);
                itemPlayer.TouchDown(_touchIndex);
            }
            return;
        }

        float dt = Time.deltaTime;

        _levelTimeValue += dt;
        _nextEnemySpawnTime -= dt;
        // Fraction of the level elapsed. It goes above 1 while the level waits for its remaining
        // enemies to be cleared.
        lineScale = _levelTimeValue / _levelTotalTime;

        // Spawning stops once the level time is used up, even when the countdown has reached zero.
        if(_nextEnemySpawnTime <= 0 && _levelTimeValue < _levelTotalTime) {
            CreateEnemyInstance();

            float duration = _currentDataLevel.EnemyStartInterval - _currentDataLevel.EnemyEndInterval;
            float percent = _levelTimeValue / _levelTotalTime;
            _nextEnemySpawnTime = _currentDataLevel.EnemyStartInterval - duration * percent;
        }

        // Below 0.7 the first track is requested, and from 0.7 on the second.
        if(lineScale < 0.7f) {
            GameMusic.Instance.PlayBackToMusic1();
        } else if(0.68f <= lineScale) {
            GameMusic.Instance.PlayMusic2();
        }

        if(_touchDown && !ManagerParams.CyroviaVersion) {
            itemPlayer.SetArmAngle(Input.mousePosition);
            itemPlayer.TouchDown(_touchIndex);
        }

        // Time is up. The level advances only when no active enemies remain; until then the
        // background runs at half speed.
        if(_levelTotalTime <= _levelTimeValue) {
            if(_arrayItemEnemy.Count == 0) {
                for (int i = 0; i < _arrayItemEnemyLib.Count; i++) {
                    // Pooled enemies refresh their stats before LevelUp, ahead of spawns in the
                    // new level.
                    _arrayItemEnemyLib[i].RefreshStats();
                }

                ManagerGame.Instance.LevelUp();

                _currentDataLevel = ManagerGame.Instance.CurrentLevel.CurrentDataLevel;
                _levelTotalTime = _currentDataLevel.Time;
                _levelTimeValue = 0;

                float duration = _currentDataLevel.EnemyStartInterval - _currentDataLevel.EnemyEndInterval;
                float percent = _levelTimeValue / _levelTotalTime;
                _nextEnemySpawnTime = _currentDataLevel.EnemyStartInterval - duration * percent;

                levelUpped = true;

                Panel_LevelUp.Activate(ManagerGame.Instance.CurrentLevel.Level);
                Panel_Level.LevelUp(ManagerGame.Instance.CurrentLevel.CurrentDataLevel);
                ManagerSounds.PlayEffect("fx_success1");

                background.speedMove = GameSpeed;

                itemPlayer.Refresh();
            } else {
                background.speedMove = GameSpeed * 0.5f;
            }
        } else {
            // SetToLine reports what the line chest should do this frame. 0 takes the current
            // chest's reward and brings the chest in from 1.2 camera half-widths, 1 moves it
            // along, and 2 flies it to the chests icon and advances to the next chest.
            int state = Panel_Level.SetToLine(lineScale);
            if(state == 0) {
                DataLineChest lineChest = Panel_Level.dataLevel.ArrayDataChest[Panel_Level.CurrentChestIndex];
                ManagerGame.Instance.CurrentLevel.TakeLineChest(lineChest.Percent);
                ManagerGame.Instance.Player.AddChestForLevel(lineChest.ChestID, Panel_Level.dataLevel.Level, lineChest.Percent);
                _itemChestFromLine.SetChest(lineChest.ChestID, ManagerParams.CameraHalfWidth * 1.2f);
            } else if(state == 1) {
                _itemChestFromLine.EnterFrame();
            } else if(state == 2) {
                Vector3 point = Camera.main.transform.InverseTransformPoint(Panel_Chests.GO_Icon.transform.position);
                point.z = 10f;
                _itemChestFromLine.AnimateAward(point);
                Panel_Level.NextChest();
            }
        }

        itemPlayer.EnterFrame();

        background.EnterFrame();

        for (int i = 0; i < _arrayItemEnemy.Count; i++) {
            _arrayItemEnemy[i].EnterFrame();
        }

        // Only the first active enemy is checked each frame. A dead enemy behind a living one
        // stays in the list until it reaches the front, and this delays the level up.
        if(_arrayItemEnemy.Count > 0) {
            ItemEnemyNew itemEnemyNew = _arrayItemEnemy[0];
            if(itemEnemyNew.charState == CharState.DEAD) {
                _arrayItemEnemyLib.Add(itemEnemyNew);
                _arrayItemEnemy.RemoveAt(0);
            }
        }
    }

    //------------tutorial-----------------

    public void TutorialGame() {
        // Starts the tutorial with a single pooled enemy and the player in tutorial mode, and
        // hides the stats, boosts, level and task panels. The tutorial ends through EnemyKilled on
        // the first kill.
        levelUpped = false;

        Panel_PlayerStats.SetActive(false);

        Panel_Boosts.Hide();
        Panel_Chests.UpdateChestCount();

        Panel_Level.Hide();
        Panel_Task.Hide();
        Panel_Chests.ToGame();

        _touchIndex = -1;

        _itemEnemyTutorial = CreateEnemyInstance();
        background.ActivateActions();
        background.StartMove();
        background.speedMove = GameSpeed;

        float scrollPlayer = Point_PlayerDefault.position.x;

        _replayXOffsetCount = replayXOffsetTotal;

        Vector3 point = new Vector3(scrollPlayer - _replayXOffsetCount, Point_PlayerDefault.position.y, Point_PlayerDefault.position.z);
        point.y += 0.3f;
        itemPlayer.tutorialMode = true;
        itemPlayer.Activate(point);

        // Unlike NewGame, the walk-in is started here directly, so the state is not switched to
        // MOVING.
        itemPlayer.ScrollBy(_replayXOffsetCount);

        gameState = GameState.GAME;

        tutorialMode = true;
        Game_Tutorial.Activate();

        ManagerAnalytics.Analytics_StartTutorial();
    }

    /// <summary>
    /// Sets the persistent flag that makes later starts skip the tutorial.
    /// </summary>
    public void TutorialDone() {
        PlayerPrefs.SetInt("TutorialDone", 1);
        Game_Tutorial.Finish();

        ManagerAnalytics.Analytics_FinishTutorial();
    }

    /// <summary>
    /// Sets up a normal game after the tutorial, much as NewGame does. The player is placed at x =
    /// -1000 and then readied by ReadyFromTutorial instead of scrolling in.
    /// </summary>
    public void NewGameAfterTutorial() {
        if(ButtonAds.Instance != null) {
            ButtonAds.Instance.Close(false);
        }

        RemoveAllEnemies();

        Panel_PlayerStats.SetActive(true);

        levelUpped = false;

        _touchIndex = -1;

        ManagerGame.Instance.Player.NewGame();

        Panel_Boosts.Activate();
        Panel_Chests.UpdateChestCount();

        Panel_Task.Hide();

        Panel_Boosts.IsGame();

        _currentDataLevel = ManagerGame.Instance.CurrentLevel.CurrentDataLevel;
        Panel_Level.SetData(_currentDataLevel);

        Panel_Chests.ToGame();

        Panel_Task.SetData(ManagerGame.Instance.CurrentLocation.DataLiveTask);

        float scrollPlayer = Point_PlayerDefault.position.x;

        Vector3 point = new Vector3(scrollPlayer, Point_PlayerDefault.position.y, Point_PlayerDefault.position.z);
        point.y += 0.3f;
        itemPlayer.Activate(new Vector3(-1000, 0, 0));

        float scrollDistance = _replayXOffsetCount;
        float player_movingTime = scrollDistance / itemPlayer.moveSpeed;
        float scrollCamera = ManagerParams.CameraHalfWidth * 2;
        float cameraSpeed = scrollCamera / player_movingTime;

        CreateEnemyInstance();

        _headShots = 0;

        Panel_Chests.GetComponent<FadeAnimator>().FadeIn();
        Panel_Coins.GetComponent<FadeAnimator>().FadeIn();
        Panel_Boosts.GetComponent<FadeAnimator>().FadeIn();
        Panel_Level.Animate(3);

        itemPlayer.ReadyFromTutorial();
        itemPlayer.Refresh();

        background.ActivateActions();
        background.StartMove();
        background.speedMove = GameSpeed;

        _levelTotalTime = _currentDataLevel.Time;
        _levelTimeValue = 0;

        float duration = _currentDataLevel.EnemyStartInterval - _currentDataLevel.EnemyEndInterval;
        float percent = _levelTimeValue / _levelTotalTime;
        _nextEnemySpawnTime = _currentDataLevel.EnemyStartInterval - duration * percent;

        gameState = GameState.GAME;
    }

    //------------Spellspawn-----------------

    public Text Text_SpellID;
    /// <summary>
    /// Spell selected by the spell-testing buttons. Its name is saved in PlayerPrefs under
    /// TestSpell.
    /// </summary>
    public Spells testSpellID;

    /// <summary>
    /// PlayerPrefs.GetString returns an empty string for a missing key, so with no saved spell
    /// Spells.s04 is stored first. Enum.Parse then throws if the saved name is not a Spells member.
    /// </summary>
    public void InitSpell() {
        if(PlayerPrefs.GetString("TestSpell") == string.Empty) {
            PlayerPrefs.SetString("TestSpell", Spells.s04.ToString());
        }

        testSpellID = (Spells)Enum.Parse(typeof(Spells), PlayerPrefs.GetString("TestSpell"));
        Text_SpellID.text = testSpellID.ToString();
        itemPlayer.LoadSpell(testSpellID);
    }

    /// <summary>
    /// Steps to the next value in the declared order of Spells, wrapping from the last to the
    /// first. If the current spell is not found, it falls back to index 0.
    /// </summary>
    public void Trigger_ButtonClick_NextSpell() {
        int nextSpellIndex = 0;
        Array arraySpells = Enum.GetValues(typeof(Spells));
        for (int i = 0; i < arraySpells.Length; i++) {
            Spells spellType = (Spells)arraySpells.GetValue(i);
            if(spellType == testSpellID) {
                if(i == arraySpells.Length - 1) {
                    nextSpellIndex = 0;
                } else {
                    nextSpellIndex = i + 1;
                }
                break;
            }
        }

        testSpellID = (Spells)arraySpells.GetValue(nextSpellIndex);
        PlayerPrefs.SetString("TestSpell", testSpellID.ToString());
        Text_SpellID.text = testSpellID.ToString();
        itemPlayer.LoadSpell(testSpellID);
    }

    public void Trigger_ButtonClick_LoadSpell() {
        Text_SpellID.text = testSpellID.ToString();
        PlayerPrefs.SetString("TestSpell", testSpellID.ToString());
        itemPlayer.LoadSpell(testSpellID);
    }

    /// <summary>
    /// Set in Awake by the first instance. Later duplicates destroy themselves and leave it
    /// unchanged.
    /// </summary>
    private static SceneGame _instance;
    public static SceneGame Instance {
        get {
            return _instance;
        }
    }

    /// <summary>
    /// True between touch-down and touch-up. While it is true and CyroviaVersion is off, Update
    /// aims and fires every frame.
    /// </summary>
    bool _touchDown;

    int _killCount;

    /// <summary>
    /// Created on the first touch-down and cleared on each later one.
    /// </summary>
    List<ItemEnemyNew> _arrayFullHealthEnemies;

    public float lineScale;

    /// <summary>
    /// On while the tutorial runs. It routes Update to the tutorial loop and makes EnemyKilled
    /// finish the tutorial.
    /// </summary>
    public bool tutorialMode;
    float _tutorialTime;
}
