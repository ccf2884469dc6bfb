/*
 * Builds the game's whole scene in code: the camera and manager objects, every UI panel with its
 * buttons and texts, the castles, world map, spawn points and object pools, and then the level
 * data from JSON. Load wraps Build in EngineLoop.BeginLoad and EndLoad and runs one frame, after
 * which it names and wires the achievement rows that frame created. Build sets the fields a
 * component needs by hand first and calls Fill afterwards, so Fill adds children only for
 * references still empty. The JSON is read after the fill, and the world map is sized from the
 * level data. wiredButtons records each handler attached here to a button, and every prefab sits
 * under one inactive root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the game's scene from the project's classes, as the engine loads it in Unity: the objects,
/// their serialized fields, the pools and the data from the JSON files.
/// </summary>
public static class Scene
{
    #region Fields
    /// <summary>
    /// Thirty frames per game second; Commands steps frames of this size too.
    /// </summary>
    public const float STEP = 1f / 30f;

    /// <summary>
    /// Fill walks and recurses only into types from this assembly.
    /// </summary>
    static readonly Assembly sGame = typeof(GameManager).Assembly;
    /// <summary>
    /// Paired by index with sUnitClasses: the unit at position i here is built with the class at
    /// position i there, so both must keep the same length and order. There are eleven of each.
    /// </summary>
    static readonly TYPE_ARMY[] sUnitTypes =
    {
        TYPE_ARMY.HUMAN, TYPE_ARMY.ARCHERS, TYPE_ARMY.FIGHTER, TYPE_ARMY.KNIGHT, TYPE_ARMY.MAGIC, TYPE_ARMY.OLAF,
        TYPE_ARMY.PRIEST, TYPE_ARMY.GuanYu, TYPE_ARMY.BERSERKER, TYPE_ARMY.GANGDAS, TYPE_ARMY.BOMMER
    };
    static readonly Type[] sUnitClasses =
    {
        typeof(Human), typeof(Archers), typeof(Fighter), typeof(Knight), typeof(Magic), typeof(Olaf),
        typeof(Priest), typeof(Paladin), typeof(Berserk), typeof(Gangdas), typeof(Boomer)
    };

    /// <summary>The buttons that the scene wires to a handler, so a tap of that handler goes through its button.</summary>
    public static readonly Dictionary<Button, UnityEngine.Events.UnityAction> wiredButtons =
        new Dictionary<Button, UnityEngine.Events.UnityAction>();

    /// <summary>
    /// Inactive root for every prefab made here, so the prefabs stay inactive in hierarchy.
    /// </summary>
    static Transform mPrefabRoot;
    #endregion

    #region Load
    /// <summary>
    /// Builds the whole scene inside EngineLoop.BeginLoad/EndLoad (Awake and OnEnable), then runs the
    /// first frame (Start). dataFolder defaults to the Data folder beside the executable.
    /// </summary>
    public static void Load(string dataFolder = null)
    {
        if (dataFolder == null)
        {
            // AppContext.BaseDirectory is the folder of the running program.
            dataFolder = Path.Combine(AppContext.BaseDirectory, "Data");
        }
        EngineLoop.BeginLoad();
        Build(dataFolder);
        EngineLoop.EndLoad();
        // This first frame runs Start, which creates the achievement rows named below.
        EngineLoop.RunFrame(STEP);
        // The achievement rows, made at Start, are named after their achievement so a tap can reach each.
        List<AchivementElement> rows = UIManager.Instance.panelAchievement.lstAchivementElemnt;
        for (int i = 0; i < rows.Count; i++)
        {
            // Row i takes the type of achievement i, which needs at least as many achievements as
            // rows.
            rows[i].name = "Achievement" + AchievementManager.Instance.listAchievements[i].type;
            // Wired once the rows exist, so a tap of a row's ButtonClaimClick goes through its
            // claim button.
            Wire(rows[i].buttonClaim, rows[i].ButtonClaimClick);
        }
    }

    static void Build(string dataFolder)
    {
        // Clearing keeps buttons from an earlier build out of the dictionary when the scene is
        // built again.
        wiredButtons.Clear();
        mPrefabRoot = Obj("Prefabs", null).transform;
        // Deactivated before any prefab is added under it.
        mPrefabRoot.gameObject.SetActive(false);

        GameObject cam = Obj("Main Camera", null);
        // Tagged MainCamera so a lookup of the main camera by tag finds it. It stands at z = -10
        // with orthographic size 5.
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>().orthographicSize = 5;
        CameraControl cameraControl = cam.AddComponent<CameraControl>();

        GameManager gm = Obj("GameManager", null).AddComponent<GameManager>();
        UIManager ui = Obj("Canvas", null).AddComponent<UIManager>();
        SoundManager sound = BuildSound();
        AchievementManager achievements = Obj("AchievementManager", null).AddComponent<AchievementManager>();
        UnityAdsManager ads = Obj("UnityAdsManager", null).AddComponent<UnityAdsManager>();
        Obj("IAPManager", null).AddComponent<IAPManager>();
        // ResourceMgr has no hand-set fields, so it is filled at once.
        Fill(Obj("ResourceMgr", null).AddComponent<ResourceMgr>());
        RateUsManager rate = Obj("RateUsManager", null).AddComponent<RateUsManager>();

        // The panels that several fields share are made first, so the generic fill finds them set.
        ui.panelQuest = Panel<PanelQuestShop>(ui.transform, "panelQuest");
        // The rate-us panel starts hidden; the same object serves as UIManager's panelRAteUs and
        // RateUsManager's popup.
        ui.panelRAteUs = Child(ui.transform, "panelRAteUs").AddComponent<PanelRateUs>();
        ui.panelRAteUs.gameObject.SetActive(false);
        ui.txtStart = BuildStartText(ui.transform);
        // One PanelQuestShop object is shared by UIManager, the ads manager and, in BuildUpgrade,
        // the unit info panel.
        ads.panelQuest = ui.panelQuest;
        rate.popupRateUs = ui.panelRAteUs.gameObject;
        // The three answer buttons are made under the popup before Fill(rate), which then leaves
        // these fields as set.
        rate.btnYes = Child(rate.popupRateUs.transform, "btnYes").AddComponent<Button>();
        rate.btnLater = Child(rate.popupRateUs.transform, "btnLater").AddComponent<Button>();
        rate.btnNever = Child(rate.popupRateUs.transform, "btnNever").AddComponent<Button>();
        Fill(rate);
        BuildHome(ui);
        BuildMainGame(ui);
        BuildSelect(ui);
        BuildUpgrade(ui);
        ui.panelShop = Panel<ShopControl>(ui.transform, "panelShop");
        // Four packs, named Pack1 to Pack4, carry indexPack 0 to 3.
        for (int i = 0; i < 4; i++)
        {
            Child(ui.panelShop.transform, "Pack" + (i + 1)).AddComponent<ShopIAPElement>().indexPack = i;
        }
        ui.panelAchievement = Panel<AchivementPanel>(ui.transform, "panelAchievement");
        ui.panelAchievement.achivementElementPrefab = BuildAchievementElement();
        // The true argument includes panels that are already hidden. The array is taken before the
        // loop, so children that Fill adds are not visited again here; Fill itself recurses into
        // the game components it creates.
        foreach (MonoBehaviour mb in ui.GetComponentsInChildren<MonoBehaviour>(true))
        {
            Fill(mb);
        }
        // Runs after the fill, so every panel exists to get its fade children; the panels are
        // hidden there.
        AddFades(ui.transform);
        SettingControl setting = ui.panelHome.panelSetting;
        // The home screen's settings button opens the settings panel, which is hidden until then.
        Wire(Child(ui.panelHome.transform, "btnSetting").AddComponent<Button>().gameObject, setting.ButtonSetting);
        // The slider value is ignored; each change just calls the setting's handler.
        setting.slideMusic.onValueChanged.AddListener(v => setting.SliderMusic());
        setting.slideSound.onValueChanged.AddListener(v => setting.SlideSound());
        // Taken from the Animator that BuildStartText put on txtStart.
        ui.animatorStartText = ui.txtStart.GetComponent<Animator>();

        // World: map, castles, spawn points and the debug spawner.
        gm.gameState = GameState.MainMenu;
        gm.gameSpeed = 1;
        gm.cameraControl = cameraControl;
        gm.rateManager = rate;
        gm.positionInitPlayer = Obj("PositionInitPlayer", null);
        // Units start at x = -7 and x = 7 on the line y = -2, just inside the castles at x = -8.5
        // and 8.5.
        gm.positionInitPlayer.transform.position = new Vector3(-7, -2, 0);
        gm.positionInitEnemy = Obj("PositionInitEnemy", null);
        gm.positionInitEnemy.transform.position = new Vector3(7, -2, 0);
        gm.castle = Castle<CastleControl>("Castle", -8.5f, GameConfig.LAYER_PLAYER);
        gm.castleEnemy = Castle<CastleEnemyControl>("CastleEnemy", 8.5f, GameConfig.LAYER_ENEMY);
        gm.map = Obj("Map", null).AddComponent<MapController>();
        // Two background and two decoration renderers, as children of the map.
        gm.map.arrSpriteRenderBG = Renderers(gm.map.transform, "BG", 2);
        gm.map.arrSpriteRenderDC = Renderers(gm.map.transform, "Deco", 2);
        Fill(gm.map);
        // 22 sprite sets for each side; the thunder sprites are the only set of a one-element
        // array.
        gm.arraySpritePerLevelArmy = ArmySprites(22);
        gm.arraySpritePerLevelEnemy = ArmySprites(22);
        gm.arraySpriteThunder = ArmySprites(1)[0];
        // Runs after the hand-set fields, which it therefore keeps.
        Fill(gm);
        // Each of these effects gets a 1.5 s TimeToLive and starts hidden.
        Live(gm.bossAppearEffect);
        Live(gm.claimGoldEffect);
        Live(ui.panelUpgradeArmy.panelInfor.particleUpgrade);
        Live(ui.panelUpgradeSkill.particleUpgrade);
        Live(ui.panelUpgradeBase.particleUpgrade);
        // Starts hidden.
        gm.effectSkillSpecific.gameObject.SetActive(false);
        Obj("EnemyInit", null).AddComponent<EnemyInit>().typeArmy = TYPE_ARMY.HUMAN;

        // Data.
        JsonUtility.FromJsonOverwrite(Read(dataFolder, "Army.txt"), gm.dataArmy);
        JsonUtility.FromJsonOverwrite(Read(dataFolder, "Enemy.txt"), gm.dataEnemy);
        JsonUtility.FromJsonOverwrite(Read(dataFolder, "Skill.txt"), gm.dataSkill);
        JsonUtility.FromJsonOverwrite(Read(dataFolder, "Level.txt"), gm);
        JsonUtility.FromJsonOverwrite(Read(dataFolder, "Achievement.txt"), achievements);
        foreach (Achievement ach in achievements.listAchievements)
        {
            // Each achievement gets two blank avatar sprites.
            ach.avatar = Sprites("avatar", 2);
        }
        // Must follow Level.txt: the map gets one node per entry in arrayLevelGame.
        gm.worldMap = BuildWorldMap(gm.arrayLevelGame.Length);
        // Pools are built last.
        BuildPools();
    }

    static string Read(string folder, string file)
    {
        // File.ReadAllText throws when the file is missing, which stops the build and Load with
        // it.
        return File.ReadAllText(Path.Combine(folder, file));
    }
    #endregion

    #region UI
    static void BuildHome(UIManager ui)
    {
        HomeControl home = Child(ui.transform, "panelHome").AddComponent<HomeControl>();
        ui.panelHome = home;
        // The title menu holds the two title labels.
        home.panelMainMenu = Child(home.transform, "TitleMenu");
        Label(home.panelMainMenu.transform, "Title", "CASTLE DEFENCE");
        Label(home.panelMainMenu.transform, "TouchToStart", "TOUCH TO START");
        home.panelSetting = Panel<SettingControl>(home.transform, "panelSetting");
        // newReward, with its "NEW" label, starts hidden.
        home.newReward = Child(home.transform, "newReward");
        Label(home.newReward.transform, "txtNewReward", "NEW");
        home.newReward.SetActive(false);
        // Runs after the hand-made children, so only the remaining references get new children.
        Fill(home);
    }

    static void BuildMainGame(UIManager ui)
    {
        MainGameControl game = Panel<MainGameControl>(ui.transform, "panelMainGame");
        ui.panelMainGame = game;
        // The unit buttons, the arrow skill and the mana-speed upgrade sit on panelControl, which a battle turns on and its end off.
        game.panelControl = Fill(Child(game.transform, "panelControl").AddComponent<PanelControl>());
        Transform control = game.panelControl.transform;
        // Six unit buttons, ButtonArmy0 to ButtonArmy5, each filled as it is made.
        game.arrayButtonArmy = new ButtonArmy[6];
        for (int i = 0; i < game.arrayButtonArmy.Length; i++)
        {
            game.arrayButtonArmy[i] = Fill(Child(control, "ButtonArmy" + i).AddComponent<ButtonArmy>());
        }
        // The skill buttons pay; the panel's press only arms the aim (ButtonSkill: "the cost is checked but not spent").
        game.panelControl.numberSpirit = 0;
        string[] skills = { "ButtonThunder", "ButtonHeal", "ButtonFreeze", "ButtonBerserk" };
        // Spirit costs pair with the names by index: thunder 30, heal 20, freeze 40, berserk 50.
        int[] spirits = { 30, 20, 40, 50 };
        for (int i = 0; i < skills.Length; i++)
        {
            ButtonSkill skill = Fill(Child(game.panelControl.transform, skills[i]).AddComponent<ButtonSkill>());
            skill.numberSpirit = spirits[i];
        }
        // Fill creates txtTutorial, so its text can only be set after this call; the same holds
        // for the mana button below. The arrow skill gets a timeDelay of 20.
        game.buttonSkill = Fill(Child(control, "buttonSkill").AddComponent<ButtonSkillArrow>());
        game.buttonSkill.timeDelay = 20;
        game.buttonSkill.txtTutorial.text = "Arrows are ready: tap the arrow skill";
        GameObject mana = Child(control, "btnUpgradeManaSpeed");
        mana.AddComponent<Image>();
        game.btnUpgradeManaSpeed = Fill(mana.AddComponent<ButtonUpgradeManaSpeed>());
        game.btnUpgradeManaSpeed.txtTutorial.text = "Tap to upgrade the mana speed";
        game.panelWin = Panel<WinPanel>(game.transform, "panelWin");
        // Three star objects, Star0 to Star2.
        game.panelWin.arrayImageStar = Objects(game.panelWin.transform, "Star", 3);

        GameObject skillPanel = Child(game.transform, "panelSkill");
        PanelSkillControl skillControl = skillPanel.AddComponent<PanelSkillControl>();
        skillControl.animator = skillPanel.AddComponent<Animator>();
        skillControl.animator.AddClip(Clip("FadeIn", 0.3f, null));
        // FadeOut fires the HidePanel event at its end, 0.3 s; FadeIn has no end event. The panel
        // starts hidden.
        skillControl.animator.AddClip(Clip("FadeOut", 0.3f, "HidePanel"));
        Fill(skillControl);
        skillPanel.SetActive(false);
        Fill(game);
        // These Text fields exist only after Fill(game).
        game.tutorialButtonArmyText.text = "Tap a unit to send it";
        game.txtTextTutorSpeed.text = "Tap to change the game speed";
    }

    static void BuildSelect(UIManager ui)
    {
        LevelSetectControl level = Panel<LevelSetectControl>(ui.transform, "panelSelectLevel");
        ui.panelSelectLevel = level;
        level.arrayStar = Objects(level.transform, "Star", 3);
        // Five enemy cards, EnemyCard0 to EnemyCard4.
        level.arrayEnemyCard = new EnemyCard[5];
        for (int i = 0; i < level.arrayEnemyCard.Length; i++)
        {
            // The level label sits on the avatar, so hiding a spare card's avatar hides the whole card.
            EnemyCard card = Child(level.transform, "EnemyCard" + i).AddComponent<EnemyCard>();
            card.avatar = Child(card.transform, "avatar").AddComponent<Image>();
            card.txtLevel = Child(card.avatar.transform, "txtLevel").AddComponent<Text>();
            level.arrayEnemyCard[i] = card;
        }

        ArmySelectControl army = Panel<ArmySelectControl>(ui.transform, "panelSelectArmy");
        ui.panelSelectArmy = army;
        army.arrayButtonArmySelect = new ButtonArmySelect[sUnitTypes.Length];
        for (int i = 0; i < sUnitTypes.Length; i++)
        {
            // One holder per unit type, such as HolderHUMAN with child SelectHUMAN, whose type
            // comes from the same entry.
            GameObject holder = Child(army.transform, "Holder" + sUnitTypes[i]);
            army.arrayButtonArmySelect[i] = Child(holder.transform, "Select" + sUnitTypes[i]).AddComponent<ButtonArmySelect>();
            army.arrayButtonArmySelect[i].type = sUnitTypes[i];
        }
        army.arrayButtonArmyIsSelected = new ButtonArmyIsSelected[6];
        for (int i = 0; i < army.arrayButtonArmyIsSelected.Length; i++)
        {
            ButtonArmyIsSelected slot = Fill(Child(army.transform, "Slot" + i).AddComponent<ButtonArmyIsSelected>());
            slot.type = TYPE_ARMY.NULL;
            // Slots start empty, and slot i carries price 1000 × i, so Slot0 costs 0 and Slot5
            // costs 5000.
            slot.price = 1000 * i;
            army.arrayButtonArmyIsSelected[i] = slot;
        }
        army.panelQuestionUnlock = Panel<PanelQuestionUnlock>(army.transform, "panelQuestionUnlock");
    }

    static void BuildUpgrade(UIManager ui)
    {
        ui.panelUpgrade = Panel<UpgradeManager>(ui.transform, "panelUpgrade");
        ui.panelUpgradeBase = Panel<UpgradeBaseElement>(ui.transform, "panelUpgradeBase");

        UpgradeArmy army = Panel<UpgradeArmy>(ui.transform, "panelUpgradeArmy");
        ui.panelUpgradeArmy = army;
        army.panelInfor = Panel<InforPanelControl>(army.transform, "panelInfor");
        // The info panel shares the PanelQuestShop made in Build.
        army.panelInfor.panelQuest = ui.panelQuest;
        GameObject evolution = Child(army.panelInfor.transform, "btnEvolution");
        evolution.AddComponent<Image>();
        evolution.AddComponent<Button>();
        army.panelInfor.btnEvolution = evolution;
        Fill(army.panelInfor);
        // Wired after Fill, on the Button added above, so a tap of ButtonEvolution goes through
        // btnEvolution.
        Wire(evolution, army.panelInfor.ButtonEvolution);
        foreach (TYPE_ARMY type in sUnitTypes)
        {
            // Each unit type gets a holder with an Image and a filled upgrade button named after
            // the type.
            GameObject holder = Child(army.transform, "Upgrade" + type);
            holder.AddComponent<Image>();
            ButtonArmyUpgrade button = Fill(Child(holder.transform, "Button" + type).AddComponent<ButtonArmyUpgrade>());
            button.type = type;
        }

        PanelUpgradeSkill skill = Panel<PanelUpgradeSkill>(ui.transform, "panelUpgradeSkill");
        ui.panelUpgradeSkill = skill;
        // Each row is an empty Text inside a holder whose name adds Row, as with txtDamage under
        // txtDamageRow.
        skill.txtDamage = Row(skill.transform, "txtDamage");
        skill.txtHealth = Row(skill.transform, "txtHealth");
        skill.txtTime = Row(skill.transform, "txtTime");
        skill.arrSkill = new SkillUpgradeElement[4];
        PanelSkillInfo info = Child(skill.transform, "panelSkillInfo").AddComponent<PanelSkillInfo>();
        info.stepY = 100;
        info.arrSkillInfo = new SkillInfoElement[4];
        for (int i = 0; i < 4; i++)
        {
            // Four skills for SkillType values 0 to 3, each named after its SkillType and given
            // three level images; a matching info element under panelSkillInfo gets the same type.
            SkillUpgradeElement element = Child(skill.transform, "Skill" + (SkillType)i).AddComponent<SkillUpgradeElement>();
            element.skillType = (SkillType)i;
            element.arrLevelImage = Objects(element.transform, "Level", 3);
            skill.arrSkill[i] = Fill(element);
            info.arrSkillInfo[i] = Fill(Child(info.transform, "Info" + (SkillType)i).AddComponent<SkillInfoElement>());
            info.arrSkillInfo[i].type = (SkillType)i;
        }
        Fill(info);
    }

    static GameObject BuildAchievementElement()
    {
        // Made under the inactive prefab root and used as the achievement panel's element prefab.
        GameObject prefab = Child(mPrefabRoot, "AchivementElement");
        AchivementElement element = prefab.AddComponent<AchivementElement>();
        element.buttonClaim = Child(prefab.transform, "buttonClaim");
        element.buttonClaim.AddComponent<Image>();
        element.buttonClaim.AddComponent<Button>();
        Fill(element);
        return prefab;
    }

    static Text BuildStartText(Transform parent)
    {
        GameObject go = Child(parent, "txtStart");
        Text text = go.AddComponent<Text>();
        go.AddComponent<TextStart>();
        // StartBattle lasts 1.5 s and fires the Play event at its end; the text starts hidden.
        go.AddComponent<Animator>().AddClip(Clip("StartBattle", 1.5f, "Play"));
        go.SetActive(false);
        return text;
    }

    /// <summary>
    /// Each panel (every game component with its own FadeIn) gets a child carrying PanelAnim and
    /// UIObjectMove, whose own child fades an Image and calls the panel back at the end. The panels
    /// start hidden, except the home screen.
    /// </summary>
    static void AddFades(Transform root)
    {
        List<MonoBehaviour> panels = new List<MonoBehaviour>();
        foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
        {
            // FadeIn must be declared on the component's own class, not inherited; PanelAnim and
            // UIObjectMove are excluded.
            if (!(mb is PanelAnim) && !(mb is UIObjectMove) && mb.GetType().GetMethod("FadeIn", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly) != null)
            {
                panels.Add(mb);
            }
        }
        // Candidates are collected first, and the children are added afterwards.
        foreach (MonoBehaviour panel in panels)
        {
            GameObject anim = Child(panel.transform, "Anim");
            anim.AddComponent<PanelAnim>();
            // The Anim object fades without alpha; its Fade child fades with alpha.
            Fade(anim, false);
            Fade(Child(anim.transform, "Fade"), true);
            if (!(panel is HomeControl))
            {
                // Every panel but the home screen starts hidden.
                panel.gameObject.SetActive(false);
            }
        }
    }

    static void Fade(GameObject go, bool useAlpha)
    {
        UIObjectMove move = go.AddComponent<UIObjectMove>();
        move.img = go.AddComponent<Image>();
        // Each direction takes 0.3 s, between transparent white and opaque white. img is set
        // before Fill, so Fill keeps it.
        move.useAlpha = useAlpha;
        move.timeFadeIn = 0.3f;
        move.timeFadeOut = 0.3f;
        move.colorDes = Color.white;
        move.colorSource = new Color(1, 1, 1, 0);
        Fill(move);
    }

    static T Panel<T>(Transform parent, string name) where T : MonoBehaviour
    {
        return Child(parent, name).AddComponent<T>();
    }

    static Text Row(Transform parent, string name)
    {
        // Row(t, "txtTime") makes txtTimeRow holding an empty Text named txtTime.
        return Label(Child(parent, name + "Row").transform, name, "");
    }

    static Text Label(Transform parent, string name, string content)
    {
        Text text = Child(parent, name).AddComponent<Text>();
        text.text = content;
        return text;
    }

    static void Wire(GameObject button, UnityEngine.Events.UnityAction handler)
    {
        // The object must already carry a Button. The dictionary is keyed by button: wiring the
        // same button twice keeps both listeners on onClick but records only the later handler.
        Button b = button.GetComponent<Button>();
        b.onClick.AddListener(handler);
        wiredButtons[b] = handler;
    }

    /// <summary>An effect that the code turns on and never off: hidden, and it hides itself again after a short time.</summary>
    static void Live(GameObject effect)
    {
        // Lives 1.5 s each time it is shown.
        effect.AddComponent<TimeToLive>().time = 1.5f;
        effect.SetActive(false);
    }

    static AnimationClip Clip(string name, float length, string endEvent)
    {
        AnimationClip clip = new AnimationClip();
        clip.name = name;
        clip.length = length;
        if (endEvent != null)
        {
            AnimationEvent e = new AnimationEvent();
            // The event sits at the clip's end, so it fires as the clip finishes.
            e.time = length;
            e.functionName = endEvent;
            clip.AddEvent(e);
        }
        return clip;
    }
    #endregion

    #region World
    static SoundManager BuildSound()
    {
        GameObject go = Obj("SoundManager", null);
        SoundManager sound = go.AddComponent<SoundManager>();
        sound.mMusicSource = Child(go.transform, "Music").AddComponent<AudioSource>();
        sound.mSfxSource = Child(go.transform, "Sfx").AddComponent<AudioSource>();
        // One clip per SoundType value, each a one-second blank clip named after its type.
        Array types = Enum.GetValues(typeof(SoundType));
        sound.mClips = new Sound[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            sound.mClips[i].type = (SoundType)types.GetValue(i);
            sound.mClips[i].clip = AudioClip.Create(sound.mClips[i].type.ToString(), 44100, 1, 44100, false);
        }
        return sound;
    }

    static T Castle<T>(string name, float x, int layer) where T : Army
    {
        GameObject go = Obj(name, null);
        // Castles stand at y = -2 on their side's layer, with a 2 × 3 body collider and a range
        // child, and they start hidden.
        go.transform.position = new Vector3(x, -2, 0);
        go.layer = layer;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>().size = new Vector2(2, 3);
        T castle = go.AddComponent<T>();
        castle.range = Range(go, castle);
        // Fill runs first, so the four mark objects exist to hide.
        HideMarks(Fill(castle));
        go.SetActive(false);
        return castle;
    }

    static WorldMapHandler BuildWorldMap(int levels)
    {
        GameObject go = Obj("WorldMap", null);
        WorldMapHandler map = go.AddComponent<WorldMapHandler>();
        for (int i = 0; i < levels; i++)
        {
            GameObject node = Child(go.transform, "ButtonLevel" + (i + 1));
            // Spaced so that every node comes on screen within the span WorldMapHandler lets the map be dragged over.
            node.transform.position = new Vector3(-6 + 1.1f * i, 0, 0);
            node.AddComponent<BoxCollider2D>();
            ButtonLevel button = node.AddComponent<ButtonLevel>();
            // Levels are numbered from 1; node i sits at x = -6 + 1.1 × i, so level 1 is at x = -6
            // and level 10 at x = 3.9.
            button.level = i + 1;
            button.image = node.AddComponent<SpriteRenderer>();
            button.animator = node.AddComponent<Animator>();
            button.arrayStar = Objects(node.transform, "Star", 3);
            Fill(button);
        }
        // The map starts hidden.
        go.SetActive(false);
        return map;
    }

    static Sprite_Army_State_Level[] ArmySprites(int count)
    {
        // count sets, each holding six state levels of four attack, four dead and four run
        // sprites.
        Sprite_Army_State_Level[] result = new Sprite_Army_State_Level[count];
        for (int i = 0; i < count; i++)
        {
            Sprite_Army_State_Level s = new Sprite_Army_State_Level();
            s.icon = Sprite.Create("icon" + i);
            s.arraySprite = new Sprite_Army_State[6];
            for (int j = 0; j < s.arraySprite.Length; j++)
            {
                Sprite_Army_State level = new Sprite_Army_State();
                level.arraySpriteAttackPerLevel = Sprites("arraySpriteAttackPerLevel", 4);
                level.arraySpriteDeadPerLevel = Sprites("arraySpriteDeadPerLevel", 4);
                level.arraySpriteRunPerLevel = Sprites("arraySpriteRunPerLevel", 4);
                s.arraySprite[j] = level;
            }
            result[i] = s;
        }
        return result;
    }
    #endregion

    #region Pools
    static void BuildPools()
    {
        SpawnPool pool = Obj("Pool", null).AddComponent<SpawnPool>();
        pool.poolName = "Pool";
        // Each unit prefab is named after its TYPE_ARMY value and built with the class at the same
        // index of sUnitClasses.
        for (int i = 0; i < sUnitTypes.Length; i++)
        {
            pool.AddPrefab(Unit(sUnitTypes[i].ToString(), sUnitClasses[i]).transform);
        }
        GameObject arrow = Unit(TYPE_ARMY.ARROW.ToString(), typeof(ArrowControl));
        ArrowControl arrowControl = arrow.GetComponent<ArrowControl>();
        // The arrow gets a sprite child, arrowChild, after Unit has already filled it.
        arrowControl.arrowChild = Child(arrow.transform, "arrowChild");
        arrowControl.arrowChild.AddComponent<SpriteRenderer>();
        pool.AddPrefab(arrow.transform);
        pool.AddPrefab(Unit(TYPE_ARMY.EFFECT_THUNDER.ToString(), typeof(ThunderControl)).transform);
        pool.AddPrefab(Unit(TYPE_ARMY.EFFECT_HEAL.ToString(), typeof(Heal)).transform);
        pool.AddPrefab(Unit(TYPE_ARMY.EFFECT_THUNDER_GANDAS.ToString(), typeof(Thunder_GangDas)).transform);
        // Only the tornado effect gets a trigger collider.
        pool.AddPrefab(Effect(TYPE_ARMY.TERNADO.ToString(), typeof(TernadoControl), true).transform);
        pool.AddPrefab(Effect(TYPE_EFFECT.SPIRIT.ToString(), typeof(SpiritControl), false).transform);
        pool.AddPrefab(Effect(TYPE_EFFECT.TEXT_DAMAGE.ToString(), typeof(TextDamage), false).transform);
        pool.AddPrefab(Effect(TYPE_EFFECT.ARROW_EFFECT.ToString(), typeof(ArrowCastleControl), false).transform);

        // A second pool, named Effect, holds the fire effect.
        SpawnPool effect = Obj("Effect", null).AddComponent<SpawnPool>();
        effect.poolName = "Effect";
        effect.AddPrefab(Effect(TYPE_EFFECT.FIRE_EFFECT.ToString(), typeof(FireEffect), false).transform);
    }

    /// <summary>
    /// A unit prefab: its class, a sprite, a body collider, a trigger range child that reports to
    /// the unit, and the health bar and effect points the generic fill adds.
    /// </summary>
    static GameObject Unit(string name, Type type)
    {
        GameObject go = Child(mPrefabRoot, name);
        go.AddComponent<SpriteRenderer>();
        BoxCollider2D body = go.AddComponent<BoxCollider2D>();
        // The body is a 0.6 × 1 trigger.
        body.isTrigger = true;
        body.size = new Vector2(0.6f, 1);
        Army army = (Army)go.AddComponent(type);
        // The range is made before Fill, so Fill leaves army.range as set.
        army.range = Range(go, army);
        HideMarks(Fill(army));
        return go;
    }

    /// <summary>The marks that the states show and hide start hidden.</summary>
    static void HideMarks(Army army)
    {
        // Fill has run, so these four marks exist.
        foreach (GameObject mark in new[] { army.posFreeze, army.posStun, army.posPoision, army.posShield })
        {
            mark.SetActive(false);
        }
    }

    static ArmyRange Range(GameObject owner, Army army)
    {
        GameObject go = Child(owner.transform, "Range");
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        // Tall enough to meet units spawned at other heights (casters start higher on the field).
        box.size = new Vector2(1.6f, 4);
        ArmyRange range = go.AddComponent<ArmyRange>();
        // The range points back to its unit.
        range.army = army;
        return range;
    }

    static GameObject Effect(string name, Type type, bool collider)
    {
        GameObject go = Child(mPrefabRoot, name);
        go.AddComponent<SpriteRenderer>();
        if (collider)
        {
            go.AddComponent<BoxCollider2D>().isTrigger = true;
        }
        // Filled from depth 0.
        Fill((MonoBehaviour)go.AddComponent(type));
        return go;
    }
    #endregion

    #region Generic fill
    /// <summary>
    /// Fills each still-empty serialized reference field of a game component: a child object with
    /// the field's component type (itself filled in turn), a child object for a GameObject, a blank
    /// sprite, and a few blank sprites for an empty Sprite[]. Component arrays are left to the
    /// caller.
    /// </summary>
    public static T Fill<T>(T c, int depth = 0) where T : Component
    {
        // Walks from the concrete type up through its bases while they belong to the game
        // assembly, and stops at the first base outside it; DeclaredOnly reads each class's own
        // fields once.
        for (Type t = c.GetType(); t != null && t.Assembly == sGame; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Keeps public fields and those marked SerializeField, minus any marked
                // NonSerialized.
                if (f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                {
                    continue;
                }
                Type ft = f.FieldType;
                object v = f.GetValue(c);
                if (ft == typeof(Sprite[]))
                {
                    if (v == null || ((Array)v).Length == 0)
                    {
                        // A null or empty Sprite[] gets eight sprites named after the field with 0
                        // to 7 appended.
                        f.SetValue(c, Sprites(f.Name, 8));
                    }
                }
                else if (typeof(Object).IsAssignableFrom(ft) && (v as Object) == null)
                {
                    if (ft == typeof(Sprite))
                    {
                        f.SetValue(c, Sprite.Create(f.Name));
                    }
                    else if (ft == typeof(GameObject))
                    {
                        f.SetValue(c, Child(c.transform, f.Name));
                    }
                    else if (ft == typeof(Transform))
                    {
                        f.SetValue(c, Child(c.transform, f.Name).transform);
                    }
                    else if (ft == typeof(RectTransform))
                    {
                        // Created with a RectTransform from the start; false keeps its local
                        // values under the parent.
                        GameObject go = new GameObject(f.Name, typeof(RectTransform));
                        go.transform.SetParent(c.transform, false);
                        f.SetValue(c, go.transform);
                    }
                    else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && depth < 4)
                    {
                        Component added = Child(c.transform, f.Name).AddComponent(ft);
                        f.SetValue(c, added);
                        // Only game components are filled in turn; engine components such as Text
                        // or Image stay as added.
                        if (ft.Assembly == sGame)
                        {
                            Fill(added, depth + 1);
                        }
                    }
                }
            }
        }
        return c;
    }

    static Sprite[] Sprites(string name, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            // Names run from name0 to name followed by count - 1.
            sprites[i] = Sprite.Create(name + i);
        }
        return sprites;
    }

    static SpriteRenderer[] Renderers(Transform parent, string name, int count)
    {
        SpriteRenderer[] result = new SpriteRenderer[count];
        for (int i = 0; i < count; i++)
        {
            result[i] = Child(parent, name + i).AddComponent<SpriteRenderer>();
        }
        return result;
    }

    static GameObject[] Objects(Transform parent, string name, int count)
    {
        GameObject[] result = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            result[i] = Child(parent, name + i);
        }
        return result;
    }

    static GameObject Obj(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // worldPositionStays false keeps the object's local values, so it starts at its
            // parent's origin.
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    static GameObject Child(Transform parent, string name)
    {
        return Obj(name, parent);
    }
    #endregion
}
