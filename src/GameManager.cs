/*
 * Runs the battle loop and the player's saved progress as one scene-wide instance reached through
 * Instance. Init loads progress from PlayerPrefs into per-type stat arrays, Init(int) prepares a
 * level's enemy stats, castles and first enemy pick, and Play starts the countdown and the first
 * wave. Each frame Update advances scaled timers, spends enemy mana to spawn pooled units either
 * steadily or in wave bursts, and calls in a boss when the enemy castle's health falls low.
 * Spawned units are tracked in two hash sets that the skills, the boss entrance and ResetAllArmy
 * walk over, while Win and AddGold write rewards and best stars back to PlayerPrefs.
 */
using System.Collections.Generic;
using System.IO;
using PathologicalGames;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Instance is null until this component has awoken, and a second GameManager
    /// in the scene would replace the first.
    /// </summary>
    private static GameManager _instance;
    public static Vector3 screenSize;

    [SerializeField] public Sprite[] arraySpriteSkillEffect;
    [SerializeField] public Sprite[] arraySpriteArrow;
    [SerializeField] public Sprite[] arraySpriteArrowCrit;
    [SerializeField] public Sprite_Army_State_Level[] arraySpritePerLevelArmy;
    [SerializeField] public Sprite_Army_State_Level[] arraySpritePerLevelEnemy;
    [SerializeField] public Sprite_Army_State_Level arraySpriteThunder;

    //current level of army enemy
    [SerializeField] public Army_Infor[] arrayEnemyCurrentLevel;

    /// <summary>
    /// Indexed by level number; Init(int), RandomEnemy, Win and SetDataUserFirstTime all read or
    /// loop over it.
    /// </summary>
    [SerializeField] public Level_Game[] arrayLevelGame;
    /// <summary>
    /// The level being played, copied from arrayLevelGame in Init(int); its armyList and armyLevel
    /// are read as parallel arrays, so they must have the same length.
    /// </summary>
    [SerializeField] public Level_Game levelInfor;
    [SerializeField] public GameObject positionInitEnemy;
    [SerializeField] public GameObject positionInitPlayer;
    [SerializeField] public GameObject bossAppearEffect;
    [SerializeField] public GameObject claimGoldEffect;
    [SerializeField] public SpriteRenderer effectSkillSpecific;

    public DataLevel data = new DataLevel();

    [SerializeField] public DataUnit dataArmy = new DataUnit();
    [SerializeField] public DataUnit dataEnemy = new DataUnit();

    [SerializeField] public DataSkill dataSkill = new DataSkill();

    [SerializeField] public MapController map;

    [SerializeField] public WorldMapHandler worldMap;
    [SerializeField] public CameraControl cameraControl;
    [SerializeField] public CastleControl castle;
    [SerializeField] public CastleEnemyControl castleEnemy;
    [SerializeField] public RateUsManager rateManager;
    /// <summary>
    /// Enemy units currently on the field; a HashSet, so adding a unit that is already tracked has
    /// no effect.
    /// </summary>
    public HashSet<Army> listEnemyActive;
    public HashSet<Army> listArmyActive;

    /// <summary>
    /// Stats of each player army type at its saved level, indexed by (int)TYPE_ARMY; an entry is
    /// null while that type is still locked.
    /// </summary>
    [HideInInspector] public Army_Infor[] arrayCurrenLevelArmyInfor;
    /// <summary>
    /// Stats one level above the saved level, filled for locked types too (level 0 info), so
    /// upgrade screens can always show the next step.
    /// </summary>
    [HideInInspector] public Army_Infor[] arrayNextLevelArmyInfor;

    public GameState gameState;
    public Color colorNotEnoughMana;

    /// <summary>
    /// Clamped to GameConfig.SPIRIT_MAX by AddSpirit.
    /// </summary>
    public int spiritNumber;
    public int mana;
    /// <summary>
    /// Budget the enemy spends on spawns; it is set per wave from levelInfor.meatInWave and zeroed
    /// by ResetAllArmy.
    /// </summary>
    public int manaEnemy;

    public int slotArmyInGame;
    public int numberArmyUnlock;
    public int gold;
    public int level;

    public float gameSpeed;

    public bool isStartGame;
    public bool isTutorial;

    [HideInInspector]public bool isSelectLevel;
    /// <summary>
    /// Cleared as soon as a boss is spawned, so each level or tutorial run gets at most one
    /// mid-fight boss.
    /// </summary>
    private bool mIsHaveBoss;
    /// <summary>
    /// Waves still to start; counts down from levelInfor.numWave in InitWavePool.
    /// </summary>
    private int mNumberWave;
    private int mStarNumber;
    /// <summary>
    /// Step in the six-unit tutorial cycle; InitEnemyTutorial sets it back to 0 after the sixth
    /// step.
    /// </summary>
    private int mNumberTutor;
    /// <summary>
    /// Scaled by gameSpeed; it times the gap before a wave and, in the tutorial, the gap between
    /// spawns.
    /// </summary>
    private float mTime;
    /// <summary>
    /// Remaining play time, also scaled by gameSpeed; reaching 0 ends the level through GameOver.
    /// </summary>
    private float mTimePlay;
    private Army mEnemyFromPool;
    private Army mArmyFromPool;
    /// <summary>
    /// Cost of the enemy picked in mNextTypeEnemy, read from dataArmy rather than dataEnemy.
    /// </summary>
    private int mNextMana;
    /// <summary>
    /// Countdown between wave bursts; it uses unscaled Time.deltaTime, not gameSpeed.
    /// </summary>
    private float mTimeDelayWave;
    private TYPE_ARMY mNextTypeEnemy;
    /// <summary>
    /// When true, Update spawns through InitEnemyInWave in bursts; when false, through InitEnemy
    /// one unit at a time.
    /// </summary>
    private bool mIsInWave;
    /// <summary>
    /// Set by InitWavePool when a wave is queued; Update starts the wave once mTime reaches 30 and
    /// then clears it.
    /// </summary>
    private bool mReadyWave;

    public static GameManager Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        Application.targetFrameRate = 60;
        // Assigned before other setup so any code that runs after Awake can reach this object
        // through Instance.
        _instance = this;
        colorNotEnoughMana = new Color32();
        // TryParseHtmlString overwrites the colour only when the hex text parses; the line above
        // leaves a transparent black value otherwise.
        ColorUtility.TryParseHtmlString("#9E9E9EFF", out colorNotEnoughMana);
        // Both sets are created here, so ResetAllArmy and the skills must not run before Awake.
        listArmyActive = new HashSet<Army>();
        listEnemyActive = new HashSet<Army>();
    }

    /// <summary>
    /// Editor context-menu action that dumps the army, enemy and level data as JSON into three
    /// files under persistentDataPath; it reads nothing back.
    /// </summary>
    [ContextMenu("Write data army")]
    private void PrintJsonFile()
    {
        string jsonArmy = JsonUtility.ToJson(dataArmy);
        string pathArmy = Application.persistentDataPath + "/Army.txt";

        File.WriteAllText(pathArmy, jsonArmy);

        string jsonEnemy = JsonUtility.ToJson(dataEnemy);
        string pathEnemy = Application.persistentDataPath + "/Enemy.txt";

        File.WriteAllText(pathEnemy, jsonEnemy);

        string json = JsonUtility.ToJson(data);
        string path = Application.persistentDataPath + "/data.txt";

        File.WriteAllText(path, json);

        Debug.Log("Write json complete");
    }

    [ContextMenu("Load Data")]
    public void Init()
    {
        // GetInt returns 0 for a missing key, so a fresh install takes this branch, seeds default
        // progress and starts the tutorial.
        if (PlayerPrefs.GetInt("Login_First") == 0)
        {
            SetDataUserFirstTime();
            InitTutorial();
        }

        Instance.level = PlayerPrefs.GetInt("Level");
        {
            // The arrays are sized here, before LoadDataUser, because LoadDataUser writes into
            // them by army index.
            arrayEnemyCurrentLevel = new Army_Infor[dataEnemy.lstArmy.Count];
            arrayCurrenLevelArmyInfor = new Army_Infor[dataArmy.lstArmy.Count];
            arrayNextLevelArmyInfor = new Army_Infor[dataArmy.lstArmy.Count];
        }
        this.LoadDataUser();
        UIManager.Instance.panelUpgradeArmy.txtGold.text = gold.ToString();
        // Clears any units left from an earlier run and zeroes mana before the UI is refreshed.
        ResetAllArmy();
        cameraControl.isUseSkill = false;
        effectSkillSpecific.gameObject.SetActive(false);
        UIManager.Instance.UpdateCoinText();
    }

    /// <summary>
    /// Sets up a scripted tutorial battle: sound on, level 0, Tutorial state, main game panel shown
    /// and both castles initialised with empty stats.
    /// </summary>
    public void InitTutorial()
    {
        gameSpeed = 2f;
        PlayerPrefs.SetInt("sound", 1);
        PlayerPrefs.SetInt("music", 1);
        SoundManager.Instance.SetVolum(0.5f);
        SoundManager.Instance.SetMusicVolum(1);
        isTutorial = true;
        level = 0;
        gameState = GameState.Tutorial;
        {
            UIManager.Instance.panelUpgradeArmy.txtGold.text = gold.ToString();
            UIManager.Instance.SetActivePanelMainGame();
            worldMap.gameObject.SetActive(false);
            UIManager.Instance.panelMainGame.InitTutorial();
        }

        // Allows the tutorial boss, which Update spawns once the enemy castle drops to 1000
        // health.
        mIsHaveBoss = true;
        mIsInWave = false;
        Instance.ResetAllArmy();
        {
            castle.Init(OBJECT_TYPE.MY_ARMY, new Army_Infor(), false);
            castleEnemy.Init(OBJECT_TYPE.ENEMY, new Army_Infor(), false);
        }
    }

    /// <summary>
    /// Prepares a level for play but does not start it; Play must be called afterwards to start the
    /// timer and the first wave.
    /// </summary>
    public void Init(int level)
    {
        gameSpeed = 2f;
        FBAnalytics.Instance.OnInitLevel((level + 1).ToString());
        UIManager.Instance.panelMainGame.txtTextGameSpeed.text = "x4";
        LoadDataUser();
        // Looked up by the parameter, so level must be a valid index into arrayLevelGame.
        levelInfor = arrayLevelGame[level];
        {
            TYPE_ARMY armyType;
            // For each enemy type the level uses, stores that type's stats at the level's chosen
            // strength, e.g. armyList[1] = ARCHERS with armyLevel[1] = 3 stores ARCHERS level 3
            // stats at arrayEnemyCurrentLevel[(int)ARCHERS].
            for (int i = 0; i < levelInfor.armyList.Length; i++)
            {
                armyType = levelInfor.armyList[i];
                arrayEnemyCurrentLevel[(int) armyType] = dataEnemy.lstArmy[(int) armyType].armyInfor.GetInforPerLevel(
                    levelInfor.armyLevel[i]);
            }
        }

        map.Init();
        {
            // Units must be reset before the castles are initialised so the new fight starts with
            // empty sets and zero mana.
            ResetAllArmy();
            castle.Init(OBJECT_TYPE.MY_ARMY, new Army_Infor(), false);
            castleEnemy.Init(OBJECT_TYPE.ENEMY, new Army_Infor(), false);
        }
        mIsHaveBoss = arrayLevelGame[this.level].haveBoss;
        // Starts the wave counter at the full count; InitWavePool decrements it when each wave is
        // queued.
        mNumberWave = levelInfor.numWave;
        UIManager.Instance.panelMainGame.SetWave(mNumberWave, levelInfor.numWave);
        // Picks the first enemy and its cost now so InitEnemy can compare manaEnemy against
        // mNextMana on the first frame.
        mNextTypeEnemy = RandomEnemy();
        mNextMana = dataArmy.lstArmy[(int) mNextTypeEnemy].mana;
        mTime = 0;
        mIsInWave = false;
        cameraControl.isUseSkill = false;
        effectSkillSpecific.gameObject.SetActive(false);
    }

    /// <summary>
    /// Queues the next wave or, after the last one, spawns the end-of-level enemies. With numWave =
    /// 3: the first call shows 0/3 and leaves mNumberWave = 2, later calls show 1/3 and 2/3, and
    /// the call with mNumberWave = 0 spawns the finale and shows 3/3.
    /// </summary>
    private void InitWavePool()
    {
        if (mNumberWave > 0)
        {
            UIManager.Instance.panelMainGame.SetWave(levelInfor.numWave - mNumberWave, levelInfor.numWave);
            mNumberWave--;
            mReadyWave = true;
        }
        else
        {
            InitEnemyEndWave();
            UIManager.Instance.panelMainGame.SetWave(levelInfor.numWave, levelInfor.numWave);
        }
    }

    /// <summary>
    /// Resets the countdown to the full level time and queues the first wave; the wave itself only
    /// starts after mTime reaches 30.
    /// </summary>
    public void Play()
    {
        mTimePlay = GameConfig.TIME_PER_LEVEL;
        UIManager.Instance.panelMainGame.SetTextTime((int) mTimePlay);
        InitWavePool();
        Instance.isStartGame = true;
    }

    /// <summary>
    /// Stops play by setting the state; Update does nothing in the Pause state.
    /// </summary>
    public void Pause()
    {
        isStartGame = false;
        gameState = GameState.Pause;
    }
    
    private void Update()
    {
        // Only Playing and Tutorial do work; Pause, Win, Lose and any other state leave timers and
        // spawning frozen.
        switch (gameState)
        {
            case GameState.Playing:
            {
                // Both timers are scaled by gameSpeed, so at gameSpeed 2 a 30-unit wave gap passes
                // in 15 seconds.
                mTime += Time.deltaTime * gameSpeed;
                mTimePlay -= Time.deltaTime * gameSpeed;
                UIManager.Instance.panelMainGame.SetTextTime((int) mTimePlay);
                if (mTime >= 30 && mReadyWave)
                {
                    // Wave budget index: after InitWavePool has lowered mNumberWave to numWave -
                    // 1, the first wave reads meatInWave[0], the second meatInWave[1], and so on.
                    manaEnemy = levelInfor.meatInWave[(levelInfor.numWave - mNumberWave - 1)];
                    UIManager.Instance.txtStart.text = "Wave : " + (levelInfor.numWave - mNumberWave);
                    UIManager.Instance.txtStart.gameObject.SetActive(true);
                    mReadyWave = false;
                    mIsInWave = true;
                }

                // Exactly one spawner runs each frame, so steady single spawns stop while a wave
                // burst is in progress.
                if (mIsInWave)
                {
                    InitEnemyInWave();
                }
                else
                {
                    InitEnemy();
                }

                // Checked every frame, but GameOver switches the state to Lose, so Update stops
                // calling it after the first time.
                if (mTimePlay <= 0)
                {
                    GameOver();
                }

                // Spawns the boss once when the enemy castle falls to 4000 health or less;
                // clearing the flag stops a repeat.
                if (mIsHaveBoss && castleEnemy.mHealth <= 4000)
                {
                    InitBoss();
                    mIsHaveBoss = false;
                }

                break;
            }
            case GameState.Tutorial:
            {
                mTime += Time.deltaTime * gameSpeed;
                mTimePlay -= Time.deltaTime * gameSpeed;
                UIManager.Instance.panelMainGame.SetTextTime((int) mTimePlay);
                // The tutorial uses a lower 1000-health trigger and grants 50 spirit when the boss
                // appears.
                if (mIsHaveBoss && castleEnemy.mHealth <= 1000)
                {
                    InitBoss();
                    mIsHaveBoss = false;
                    UIManager.Instance.panelMainGame.tutorialArmy.text = "Boss !!!";
                    UIManager.Instance.panelMainGame.tutorialArmy.gameObject.SetActive(true);
                    AddSpirit(50);
                }

                // Every 3 units of mTime (1.5 seconds at gameSpeed 2) the next tutorial enemy
                // spawns; InitEnemyTutorial resets mTime.
                if (mTime >= 3f)
                {
                    InitEnemyTutorial();
                }

                break;
            }
        }
    }

    /// <summary>
    /// Walks a fixed cycle of six enemy types with hint text; case 6 sets the step back to 0, so
    /// the next call begins again with HUMAN.
    /// </summary>
    public void InitEnemyTutorial()
    {
        mNumberTutor++;
        mTime = 0;
        switch (mNumberTutor)
        {
            case 1:
                InitEnemyTutorial(TYPE_ARMY.HUMAN);
                break;
            case 2:
                InitEnemyTutorial(TYPE_ARMY.FIGHTER).SetSpecSkill();
                UIManager.Instance.panelMainGame.tutorialArmy.text = "Fighter use shield to skip damage";
                UIManager.Instance.panelMainGame.tutorialArmy.gameObject.SetActive(true);
                break;
            case 3:
                InitEnemyTutorial(TYPE_ARMY.ARCHERS);
                UIManager.Instance.panelMainGame.tutorialArmy.text =
                    "Archer can crit damage with yellow arrow and can target magic";
                UIManager.Instance.panelMainGame.tutorialArmy.gameObject.SetActive(true);
                break;
            case 4:
                InitEnemyTutorial(TYPE_ARMY.KNIGHT);
                break;
            case 5:
                InitEnemyTutorial(TYPE_ARMY.MAGIC);
                UIManager.Instance.panelMainGame.tutorialArmy.text = "Magic can stun enemy";
                break;
            case 6:
                InitEnemyTutorial(TYPE_ARMY.OLAF);
                UIManager.Instance.panelMainGame.tutorialArmy.text = "Olaf can be berserk with more speed and damage";
                UIManager.Instance.panelMainGame.tutorialArmy.gameObject.SetActive(true);
                mNumberTutor = 0;
                break;
        }
    }

    /// <summary>
    /// Tutorial spawns use each type's base dataEnemy stats, not the level-scaled
    /// arrayEnemyCurrentLevel.
    /// </summary>
    public Army InitEnemyTutorial(TYPE_ARMY type)
    {
        mEnemyFromPool = PoolManager.Pools["Pool"].Spawn(type.ToString()).GetComponent<Army>();
        listEnemyActive.Add(mEnemyFromPool);
        mEnemyFromPool.transform.eulerAngles = new Vector3(0, 0, 0);
        mEnemyFromPool.Init(OBJECT_TYPE.ENEMY, dataEnemy.lstArmy[((int) type)].armyInfor);
        return mEnemyFromPool;
    }

    /// <summary>
    /// Uses the stats prepared in Init(int), so the type must appear in the level's armyList or its
    /// entry may be empty.
    /// </summary>
    public Army InitEnemy(TYPE_ARMY type)
    {
        mEnemyFromPool = PoolManager.Pools["Pool"].Spawn(type.ToString()).GetComponent<Army>();
        listEnemyActive.Add(mEnemyFromPool);
        mEnemyFromPool.transform.eulerAngles = new Vector3(0, 0, 0);
        mEnemyFromPool.Init(OBJECT_TYPE.ENEMY, arrayEnemyCurrentLevel[((int) type)]);
        return mEnemyFromPool;
    }

    /// <summary>
    /// Every 0.5 seconds it tries to spawn 2 or 3 units (Random.Range with int bounds excludes the
    /// upper bound). A pick that costs more than the remaining mana is skipped, and once mana is 30
    /// or less the wave ends, mTime restarts and the next wave is queued.
    /// </summary>
    private void InitEnemyInWave()
    {
        mTimeDelayWave -= Time.deltaTime;
        if (mTimeDelayWave <= 0)
        {
            mTimeDelayWave = 0.5f;
            int numberItem = Random.Range(2, 4);
            for (int i = 0; i < numberItem; i++)
            {
                mNextTypeEnemy = RandomEnemy();
                mNextMana = dataArmy.lstArmy[((int) mNextTypeEnemy)].mana;
                if (manaEnemy >= mNextMana)
                {
                    manaEnemy -= mNextMana;
                    InitEnemy(mNextTypeEnemy);
                }

                // Checked after each attempt, so a wave can end partway through a burst and leave
                // up to 30 mana unspent.
                if (manaEnemy <= 30)
                {
                    mIsInWave = false;
                    mTime = 0;
                    InitWavePool();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Finale after the last wave. Above level 5 a coin flip adds one extra hero whose strength is
    /// level / 10 clamped to 1..5 (level 7 gives 1, level 25 gives 2); then level / 5 picks a boss
    /// type, so levels 0–4 get HUMAN and 35–39 get GANGDAS.
    /// </summary>
    private void InitEnemyEndWave()
    {
        if (level > 5)
        {
            int random = Random.Range(0, 2);
            if (random > 0)
            {
                mEnemyFromPool = PoolManager.Pools["Pool"].Spawn(TYPE_ARMY.GANGDAS.ToString())
                    .GetComponent<Army>();
                mEnemyFromPool.Init(OBJECT_TYPE.ENEMY,
                    dataEnemy.lstArmy[17].armyInfor.GetInforPerLevel(Mathf.Clamp(level / 10, 1, 5)));
            }
            else
            {
                mEnemyFromPool = PoolManager.Pools["Pool"].Spawn(TYPE_ARMY.GuanYu.ToString())
                    .GetComponent<Army>();
                mEnemyFromPool.Init(OBJECT_TYPE.ENEMY,
                    dataEnemy.lstArmy[10].armyInfor.GetInforPerLevel(Mathf.Clamp(level / 10, 1, 5)));
            }

            listEnemyActive.Add(mEnemyFromPool);
        }

        // Levels of 40 and above match no case and get no boss from this switch.
        switch (level / 5)
        {
            case 0:
                SpawnBossEnemy(TYPE_ARMY.HUMAN);
                break;
            case 1:
                SpawnBossEnemy(TYPE_ARMY.FIGHTER);
                break;
            case 2:
                SpawnBossEnemy(TYPE_ARMY.ARCHERS);
                break;
            case 3:
                SpawnBossEnemy(TYPE_ARMY.KNIGHT);
                break;
            case 4:
                SpawnBossEnemy(TYPE_ARMY.MAGIC);
                break;
            case 5:
                SpawnBossEnemy(TYPE_ARMY.OLAF);
                break;
            case 6:
                SpawnBossEnemy(TYPE_ARMY.GuanYu);
                break;
            case 7:
                SpawnBossEnemy(TYPE_ARMY.GANGDAS);
                break;
        }
    }

    /// <summary>
    /// Remove runs before Init, so it uses the object type the pooled instance carried from its
    /// last use; the unit is then tracked as an enemy.
    /// </summary>
    private void SpawnBossEnemy(TYPE_ARMY type)
    {
        mEnemyFromPool = PoolManager.Pools["Pool"].Spawn(type.ToString()).GetComponent<Army>();
        Remove(mEnemyFromPool);
        listEnemyActive.Add(mEnemyFromPool);
        // The two hero types scale with level / 10 clamped to 1..5; the others scale with level /
        // 4 clamped to 1..20 (level 12 gives 3) and pass true to Init.
        if (type == TYPE_ARMY.GuanYu || type == TYPE_ARMY.GANGDAS)
        {
            mEnemyFromPool.Init(OBJECT_TYPE.ENEMY,
                dataEnemy.lstArmy[((int) type)].armyInfor.GetInforPerLevel(Mathf.Clamp(level / 10, 1, 5)));
        }
        else
        {
            mEnemyFromPool.Init(OBJECT_TYPE.ENEMY,
                dataEnemy.lstArmy[((int) type)].armyInfor.GetInforPerLevel(Mathf.Clamp(level / 4, 1, 20)), true);
        }
    }

    /// <summary>
    /// Spawns the preselected enemy only when the budget covers it, then picks the next type, so
    /// spending follows the order of the picks rather than cheaper options.
    /// </summary>
    private void InitEnemy()
    {
        if (manaEnemy >= mNextMana)
        {
            manaEnemy -= mNextMana;
            InitEnemy(mNextTypeEnemy);
            mNextTypeEnemy = RandomEnemy();
            mNextMana = dataArmy.lstArmy[((int) mNextTypeEnemy)].mana;
        }
    }

    private TYPE_ARMY RandomEnemy()
    {
        // Uniform pick among the level's army types; an empty armyList would make Random.Range
        // return 0 and the index fail.
        int random = Random.Range(0, arrayLevelGame[level].armyList.Length);
        return arrayLevelGame[level].armyList[random];
    }

    /// <summary>
    /// Boss entrance: spawns the boss at a level-based strength, switches to boss music, pushes
    /// every player unit back 3.5 and clears each enemy's collision list so fights already under
    /// way are dropped.
    /// </summary>
    private void InitBoss()
    {
        mEnemyFromPool = PoolManager.Pools["Pool"].Spawn(TYPE_ARMY.BERSERKER.ToString()).GetComponent<Army>();
        listEnemyActive.Add(mEnemyFromPool);
        mEnemyFromPool.transform.eulerAngles = new Vector3(0, 0, 0);
        mEnemyFromPool.Init(OBJECT_TYPE.ENEMY, dataEnemy.lstArmy[12].armyInfor.GetInforPerLevel(level),
            true);
        bossAppearEffect.transform.position = mEnemyFromPool.transform.position;
        bossAppearEffect.SetActive(true);
        SoundManager.Instance.StopMusic();
        SoundManager.Instance.PlayMusic(SoundType.Boss, true);
        foreach (var army in listArmyActive)
        {
            army.JumpBack(3.5f);
        }

        foreach (Army enemy in listEnemyActive)
        {
            enemy.listArmyCollision.Clear();
        }
    }

    /// <summary>
    /// Returns the type's position in the level's armyList, or 0 when it is missing, which cannot
    /// be told apart from the first slot.
    /// </summary>
    public int GetIndexArmy(TYPE_ARMY type)
    {
        for (int i = 0; i < levelInfor.armyList.Length; i++)
        {
            if (levelInfor.armyList[i] == type)
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// The level parameter is not read; stats come from base data in the tutorial and from the
    /// saved upgrade level otherwise.
    /// </summary>
    public void InitArmy(TYPE_ARMY type, int level)
    {
        mArmyFromPool = PoolManager.Pools["Pool"].Spawn(type.ToString()).GetComponent<Army>();
        // Remove runs before Init, so the pooled instance is dropped from whichever set matches
        // the object type it had before this spawn.
        Remove(mArmyFromPool);
        if (gameState == GameState.Tutorial)
        {
            mArmyFromPool.Init(OBJECT_TYPE.MY_ARMY, Instance.dataArmy.lstArmy[((int) type)].armyInfor);
        }
        else
        {
            mArmyFromPool.Init(OBJECT_TYPE.MY_ARMY, Instance.arrayCurrenLevelArmyInfor[((int) type)]);
        }

        listArmyActive.Add(mArmyFromPool);
    }

    /// <summary>
    /// Rebuilds per-type stats from PlayerPrefs. A saved level above 0 unlocks the type and fills
    /// both current and next stats; otherwise the current entry is null and the next is level 0.
    /// </summary>
    public void LoadDataUser()
    {
        numberArmyUnlock = 0;
        slotArmyInGame = PlayerPrefs.GetInt("Slot_Army");
        this.gold = PlayerPrefs.GetInt("Gold");
        int currentLevelArmy;
        for (int i = 0; i < Instance.dataArmy.lstArmy.Count; i++)
        {
            currentLevelArmy = PlayerPrefs.GetInt("Level_Army" +
                                                  Instance.dataArmy.lstArmy[i].type.ToString());
            if (currentLevelArmy > 0)
            {
                Instance.arrayCurrenLevelArmyInfor[i] =
                    Instance.dataArmy.lstArmy[i].armyInfor.GetInforPerLevel(currentLevelArmy);
                Instance.arrayNextLevelArmyInfor[i] =
                    Instance.dataArmy.lstArmy[i].armyInfor.GetInforPerLevel(currentLevelArmy + 1);
                numberArmyUnlock++;
            }
            else
            {
                Instance.arrayCurrenLevelArmyInfor[i] = null;
                Instance.arrayNextLevelArmyInfor[i] =
                    Instance.dataArmy.lstArmy[i].armyInfor.GetInforPerLevel(0);
            }
        }

        // After this, numberArmyUnlock is one less than the number of types with a saved level
        // above 0.
        numberArmyUnlock--;
        // Reads exactly four skills, keyed by the names of SkillType values 0 to 3, so
        // lstSkillInfo must hold at least four entries.
        for (int i = 0; i < 4; i++)
        {
            dataSkill.lstSkillInfo[i].levelCurrent = PlayerPrefs.GetInt(((SkillType) (i)).ToString());
            dataSkill.lstSkillInfo[i].GetLevelInfo();
        }
    }

    /// <summary>
    /// Seeds the default save: level 1, two army slots, no gold, starting army levels from
    /// GameConfig.ARRAY_LEVEL_ARMY (which must be at least as long as lstArmy), every skill at
    /// level 1 and zero stars for every level.
    /// </summary>
    public void SetDataUserFirstTime()
    {
        PlayerPrefs.SetInt("Level", 1);

        PlayerPrefs.SetInt("Slot_Army", 2);

        PlayerPrefs.SetInt("Gold", 0);
        for (int i = 0; i < Instance.dataArmy.lstArmy.Count; i++)
        {
            PlayerPrefs.SetInt("Level_Army" + Instance.dataArmy.lstArmy[i].type.ToString(),
                GameConfig.ARRAY_LEVEL_ARMY[i]);
        }

        for (int i = 0; i < 4; i++)
        {
            PlayerPrefs.SetInt(((SkillType) (i)).ToString(), 1);
            dataSkill.lstSkillInfo[i].levelCurrent = 1;
        }

        for (int i = 0; i < arrayLevelGame.Length; i++)
        {
            // Keys "Level" + index hold the best star count per level, separate from the plain
            // "Level" key for the current level.
            PlayerPrefs.SetInt("Level" + i, 0);
        }
    }

    public void Win()
    {
        // Guards against paying the reward twice if Win is called again.
        if (gameState == GameState.Win)
        {
            return;
        }
        AchievementManager.Instance.AddValue(PropertyType.PlayTimes, (int) ((GameConfig.TIME_PER_LEVEL - mTimePlay)));
        Analytics.CustomEvent("Win", new Dictionary<string, object>
        {
            {"level", level},
            {"time", GameConfig.TIME_PER_LEVEL - mTimePlay}
        });
        FBAnalytics.Instance.OnLevelCompleted((level));
        SoundManager.Instance.StopMusic();
        SoundManager.Instance.PlaySfx(SoundType.MusicWin);
        // Stars come from the time left. For example, if TIME_PER_LEVEL were 300, 250 left gives 3
        // stars (at least 210), 150 gives 2, and 90 gives 1 (at most 100).
        if (mTimePlay <= GameConfig.TIME_PER_LEVEL / 3)
        {
            mStarNumber = 1;
        }
        else if (mTimePlay >= GameConfig.TIME_PER_LEVEL * 0.7f)
        {
            mStarNumber = 3;
        }
        else
        {
            mStarNumber = 2;
        }

        // The tutorial pays a fixed 500 gold and saves no stars.
        if (gameState == GameState.Tutorial)
        {
            gameState = GameState.Win;
            UIManager.Instance.panelMainGame.Win(500, mStarNumber);
            Instance.AddGold(500);
            return;
        }
        rateManager.CheckIfPromptRateDialogue();
        gameState = GameState.Win;
        // Reward is the level's base coin plus coinOfStar per star, e.g. coin 100, coinOfStar 50
        // and 2 stars give 200.
        int goldPerLevel = Instance.arrayLevelGame[level].coin + mStarNumber * arrayLevelGame[level].coinOfStar;
        UIManager.Instance.panelMainGame.Win(goldPerLevel, mStarNumber);
        Instance.AddGold(goldPerLevel);
        // The star count is saved per level and keeps the best result.
        PlayerPrefs.SetInt("Level" + level, Mathf.Max(mStarNumber, PlayerPrefs.GetInt("Level" + level)));
    }

    public void GameOver()
    {
        // Prevents repeated analytics, sound and UI once the game is already lost.
        if (gameState == GameState.Lose)
        {
            return;
        }
        AchievementManager.Instance.AddValue(PropertyType.PlayTimes, (int) ((GameConfig.TIME_PER_LEVEL - mTimePlay)));
        Analytics.CustomEvent("GameOver", new Dictionary<string, object>
        {
            {"level", level},
            {"time", GameConfig.TIME_PER_LEVEL - mTimePlay}
        });
        FBAnalytics.Instance.OnGameOver((level));
        rateManager.CheckIfPromptRateDialogue();

        gameState = GameState.Lose;
        UIManager.Instance.panelMainGame.GameOver();
        SoundManager.Instance.StopMusic();
        SoundManager.Instance.PlaySfx(SoundType.MusicLose);
    }

    /// <summary>
    /// Resets every tracked unit, then empties both sets and zeroes both mana pools and spirit; the
    /// sets are cleared after the loops, never during them.
    /// </summary>
    public void ResetAllArmy()
    {
        foreach (Army army in listArmyActive)
        {
            army.Reset();
        }

        foreach (Army enemy in listEnemyActive)
        {
            enemy.Reset();
        }

        listEnemyActive.Clear();
        listArmyActive.Clear();

        mana = 0;
        manaEnemy = 0;
        this.spiritNumber = 0;
        UIManager.Instance.panelMainGame.mana.text = mana.ToString();
    }

    /// <summary>
    /// Reads the saved gold first, so PlayerPrefs is the source of truth; a negative value
    /// subtracts, as SetLevelForArmy does with its price.
    /// </summary>
    public void AddGold(int value)
    {
        gold = PlayerPrefs.GetInt("Gold");
        gold += value;
        PlayerPrefs.SetInt("Gold", gold);
        UIManager.Instance.panelUpgradeArmy.txtGold.text = gold.ToString();
        UIManager.Instance.panelSelectArmy.textCoin.text = gold.ToString();
        UIManager.Instance.UpdateCoinText();
        AchievementManager.Instance.SetValue(PropertyType.Gold, Instance.gold);
    }

    /// <summary>
    /// Raises a type's saved level by one, charges the price, and refreshes the current and next
    /// stats and the upgrade panel. The achievement value only moves up.
    /// </summary>
    public void SetLevelForArmy(TYPE_ARMY type, Sprite sprite = null, int price = 0,
        ButtonArmyUpgrade btnArmyUpgrade = null)
    {
        int currentLevelArmy = PlayerPrefs.GetInt("Level_Army" + type.ToString());
        currentLevelArmy += 1;
        Instance.AddGold(-price);

        PlayerPrefs.SetInt("Level_Army" + type.ToString(), currentLevelArmy);
        Instance.arrayCurrenLevelArmyInfor[(int) type] =
            Instance.dataArmy.lstArmy[(int) type].armyInfor.GetInforPerLevel(currentLevelArmy);
        Instance.arrayNextLevelArmyInfor[(int) type] =
            Instance.dataArmy.lstArmy[(int) type].armyInfor.GetInforPerLevel(currentLevelArmy + 1);
        UIManager.Instance.panelUpgradeArmy.panelInfor.Init(type, sprite, btnArmyUpgrade);
        if (currentLevelArmy > AchievementManager.Instance.GetProperty(PropertyType.Upgrade_Army).value)
        {
            AchievementManager.Instance.SetValue(PropertyType.Upgrade_Army, currentLevelArmy);
        }
        
        Analytics.CustomEvent("Upgrade", new Dictionary<string, object>
        {
            {"Army", type.ToString()},
            {"level", currentLevelArmy}
        });
    }

    /// <summary>
    /// Picks the set by the unit's current object type; removing a unit that is not in that set has
    /// no effect.
    /// </summary>
    public void Remove(Army army)
    {
        if (army.GetObjectType() == OBJECT_TYPE.ENEMY)
        {
            listEnemyActive.Remove(army);
        }
        else
        {
            listArmyActive.Remove(army);
        }
    }

    /// <summary>
    /// Finds a spellcaster on the opposing side: enemies search the player's units and the player's
    /// side searches enemies. It returns the first match in set order, which is unspecified, or the
    /// zero vector when none exists, so callers see the origin as "none found".
    /// </summary>
    public Vector3 CheckHaveMagic(OBJECT_TYPE type)
    {
        if (type == OBJECT_TYPE.ENEMY)
        {
            foreach (var army in listArmyActive)
            {
                if (army.GetTypeArmy() == TYPE_ARMY.MAGIC || army.GetTypeArmy() == TYPE_ARMY.PRIEST ||
                    army.GetTypeArmy() == TYPE_ARMY.GANGDAS)
                {
                    return army.transform.position;
                }
            }

            return new Vector3(0, 0, 0);
        }

        foreach (var army in listEnemyActive)
        {
            if (army.GetTypeArmy() == TYPE_ARMY.MAGIC || army.GetTypeArmy() == TYPE_ARMY.PRIEST ||
                army.GetTypeArmy() == TYPE_ARMY.GANGDAS)
            {
                return army.transform.position;
            }
        }

        return new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Drops five thunder strikes with damage from skill entry 1. x starts 2 left of the target and
    /// steps 0.5 before each strike, giving offsets of -1.5 to +0.5, and y lands between the player
    /// spawn height minus 1 and that height.
    /// </summary>
    public void SkillThunder(Vector3 position)
    {
        Army_Infor data = new Army_Infor();
        data.baseDamage = dataSkill.lstSkillInfo[1].GetLevelInfo().damage;
        Vector3 spawnPosition = position;
        spawnPosition.x -= 2;
        SoundManager.Instance.PlaySfx(SoundType.Storm);
        for (int i = 0; i < 5; i++)
        {
            mArmyFromPool = PoolManager.Pools["Pool"].Spawn(TYPE_ARMY.EFFECT_THUNDER_GANDAS.ToString())
                .GetComponent<Army>();
            mArmyFromPool.Init(OBJECT_TYPE.MY_ARMY, data);
            spawnPosition.x += 0.5f;
            spawnPosition.y = positionInitPlayer.transform.position.y + 1f - Random.Range(1f, 2f);
            spawnPosition.z = 0;
            mArmyFromPool.transform.position = spawnPosition;
            mArmyFromPool.GetComponent<Army>().SetSkill();
            mArmyFromPool.GetComponent<Army>().CheckDistance();
        }
    }

    public void SkillBerserk()
    {
        foreach (var army in listArmyActive)
        {
            army.Berserk();
        }
    }

    public void SkillFreeze()
    {
        try
        {
            foreach (var army in listEnemyActive)
            {
                army.Freeze();
            }
        }
        catch
        {
            SkillFreeze();
        }
    }

    /// <summary>
    /// Spawns ten heal effects with power from skill entry 2, spaced 0.5 apart from -1.5 to +3.0
    /// around the target x, and with y between the player spawn height and 1 above it.
    /// </summary>
    public void HealSkill(Vector3 position)
    {
        Army_Infor data = new Army_Infor();
        data.baseDamage = dataSkill.lstSkillInfo[2].GetLevelInfo().damage;
        Vector3 spawnPosition = position;
        spawnPosition.x -= 2;
        SoundManager.Instance.PlaySfx(SoundType.UpgradeSucces);
        for (int i = 0; i < 10; i++)
        {
            mArmyFromPool = PoolManager.Pools["Pool"].Spawn(TYPE_ARMY.EFFECT_HEAL.ToString())
                .GetComponent<Army>();
            mArmyFromPool.Init(OBJECT_TYPE.MY_ARMY, data);
            spawnPosition.x += 0.5f;
            spawnPosition.y = positionInitPlayer.transform.position.y + 1f - Random.Range(0f, 1f);
            spawnPosition.z = 0;
            mArmyFromPool.transform.position = spawnPosition;
            mArmyFromPool.GetComponent<Army>().CheckDistance();
        }
    }

    /// <summary>
    /// Each call also counts one kill for the achievement, whatever amount of spirit it adds.
    /// </summary>
    public void AddSpirit(int numberSpirit)
    {
        this.spiritNumber += numberSpirit;
        if (this.spiritNumber >= GameConfig.SPIRIT_MAX)
        {
            spiritNumber = GameConfig.SPIRIT_MAX;
        }

        UIManager.Instance.panelMainGame.spiritNumber.text = this.spiritNumber.ToString();
        AchievementManager.Instance.AddValue(PropertyType.NumberKill, 1);
    }

    /// <summary>
    /// Mana is kept by the player castle; this only forwards to it.
    /// </summary>
    public void AddMana(int numberMana)
    {
        castle.AddMana(numberMana);
    }
}
