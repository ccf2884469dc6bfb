/*
 * Plays first launch and the tutorial, the world map and army selection through the command layer
 * of the loaded scene. Each test seeds PlayerPrefs, loads the scene, then taps, presses, drags by
 * screen coordinates and waits, and checks state on the managers and panels. LoadSavedGame must
 * run before OpenArmySelect, since the selection opens from a level panel on the world map.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// J2 first launch and tutorial, J3 world map, J4 army selection, played through the player's scene.
/// </summary>
public class TutorialMapSelectTests : SceneTest
{
    /// <summary>
    /// Finds a component by its game object's name among all engine objects; First throws when no
    /// object has that name, and with several matches the first found is used.
    /// </summary>
    static T Get<T>(string objectName) where T : Component
    {
        return EngineLoop.AllGameObjects.First(go => go.name == objectName).GetComponent<T>();
    }

    /// <summary>A returning player on the world map, "Level" levels open, with the starting units.</summary>
    static void LoadSavedGame(int level, int slots, int gold)
    {
        // Login_First at 1 marks a returning player, so TouchToStart goes to the world map instead
        // of the tutorial, as the saved-game test asserts; all values are written before
        // Scene.Load so the load reads them.
        PlayerPrefs.SetInt("Login_First", 1);
        PlayerPrefs.SetInt("Level", level);
        PlayerPrefs.SetInt("Slot_Army", slots);
        PlayerPrefs.SetInt("Gold", gold);
        PlayerPrefs.SetInt("Level_ArmyHUMAN", 1);
        PlayerPrefs.SetInt("Level_ArmyARCHERS", 1);
        PlayerPrefs.SetInt("Level_ArmyCASTLE", 1);
        foreach (string skill in new[] { "FREEZE", "THUNDER", "HEAL", "BERSERK" })
        {
            PlayerPrefs.SetInt(skill, 1);
        }
        Scene.Load();
        Run("tap HomeControl TouchToStart", "wait 0.5");
    }

    static void OpenArmySelect()
    {
        // Expects the world map up and level 1 open: its node opens the level panel, and Play
        // opens army selection.
        Run("tap ButtonLevel@ButtonLevel1 Click", "wait 0.5", "tap LevelSetectControl ButtonPlay", "wait 0.5");
    }

    #region J2
    [Fact]
    public void J2_FirstLaunch_PlaysTheTutorial_WinsAndOpensTheWorldMap()
    {
        Scene.Load();
        GameManager gm = GameManager.Instance;
        MainGameControl game = UIManager.Instance.panelMainGame;

        // With no saved preferences, TouchToStart writes the first-launch defaults checked below
        // and starts the tutorial with every army button unlocked, though only the archers get a
        // level.
        Run("tap HomeControl TouchToStart");
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        Assert.Equal(2, PlayerPrefs.GetInt("Slot_Army"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level_ArmyARCHERS"));
        Assert.Equal(0, PlayerPrefs.GetInt("Level_ArmyFIGHTER"));
        Assert.Equal(1, PlayerPrefs.GetInt("THUNDER"));
        Assert.Equal(GameState.Tutorial, gm.gameState);
        Assert.All(game.arrayButtonArmy, b => Assert.False(b.isLock));

        // A demo enemy every 3 game seconds (speed 2); the mana reaching the upgrade price pauses once.
        Run("wait 1.6");
        // By the first wait one enemy exists, a HUMAN; 1.6 plus 1.5 seconds of waiting brings the
        // pause, which the mana-speed upgrade tap lifts.
        Assert.Equal(TYPE_ARMY.HUMAN, gm.listEnemyActive.Single().GetTypeArmy());
        Run("wait 1.5");
        Assert.Equal(GameState.Pause, gm.gameState);
        Run("tap ButtonUpgradeManaSpeed Click");
        Assert.Equal(GameState.Tutorial, gm.gameState);
        Run("wait 1.5");
        Assert.Equal("Fighter use shield to skip damage", game.tutorialArmy.text);
        Assert.Contains(gm.listEnemyActive, e => e.GetTypeArmy() == TYPE_ARMY.FIGHTER);

        // The arrow skill is ready at 20 game seconds: pause until it is used.
        Run("wait 7.5");
        Assert.Equal(GameState.Pause, gm.gameState);
        Run("tap ButtonSkillArrow Click");
        Assert.Equal(GameState.Tutorial, gm.gameState);

        // Spirit is read before the hit because the 2600 damage must add exactly 50; the same hit
        // brings the berserker and the boss text.
        int spirit = gm.spiritNumber;
        Run("tap CastleEnemyControl TakeDamage 2600 Physic");
        Assert.Contains(gm.listEnemyActive, e => e.GetTypeArmy() == TYPE_ARMY.BERSERKER);
        Assert.Equal(spirit + 50, gm.spiritNumber);
        Assert.Equal("Boss !!!", game.tutorialArmy.text);

        // A further 5000 damage ends the level; the win panel shows 500 and the same amount is
        // saved as gold, from none before.
        Run("tap CastleEnemyControl TakeDamage 5000 Physic", "wait 0.5");
        Assert.Equal(GameState.Win, gm.gameState);
        Assert.Equal("500", game.panelWin.txtTotalValue.text);
        Assert.Equal(500, PlayerPrefs.GetInt("Gold"));

        // Next leaves the tutorial: Login_First becomes 1 while Level stays 1, and the world map
        // is listed beside the home panel.
        Run("tap WinPanel ButtonNext", "wait 0.5");
        Assert.False(gm.isTutorial);
        Assert.Equal(1, PlayerPrefs.GetInt("Login_First"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        Assert.Contains("panels: panelHome, worldMap", Run("screen"));
        // ButtonLevel1 (world x -6) by pointer: the level panel opens.
        Run("down 208 360", "up 208 360");
        Assert.Equal("LEVEL 1", UIManager.Instance.panelSelectLevel.txtLevel.text);
    }

    [Fact]
    public void Tutorial_Paused_EnemyEvolutionReadsTheFirstLevel_AndStaysUnevolved_BuyingToTheLastLevelResumes()
    {
        Scene.Load();
        // At 3.1 seconds the tutorial has paused for the mana upgrade; no enemy out by then is
        // evolved.
        Run("tap HomeControl TouchToStart", "wait 3.1");
        Assert.Equal(GameState.Pause, GameManager.Instance.gameState);
        Assert.All(GameManager.Instance.listEnemyActive, e => Assert.False(e.GetEvolution()));

        // With 1000 mana, five upgrade taps take the button to MAX, and only then is the pause
        // lifted.
        GameManager.Instance.mana = 1000;
        for (int i = 0; i < 5; i++)
        {
            Run("tap ButtonUpgradeManaSpeed Click");
        }
        Assert.Equal("MAX", UIManager.Instance.panelMainGame.btnUpgradeManaSpeed.txtLevel.text);
        Assert.Equal(GameState.Tutorial, GameManager.Instance.gameState);
    }

    [Fact]
    public void TouchToStart_WithASavedGame_SkipsTheTutorialAndKeepsTheSave()
    {
        // Level 3, four slots and 700 gold are saved; after TouchToStart all three come back
        // unchanged and the tutorial flag stays off.
        LoadSavedGame(3, 4, 700);

        Assert.Equal(GameState.MainMenu, GameManager.Instance.gameState);
        Assert.False(GameManager.Instance.isTutorial);
        Assert.Equal(700, GameManager.Instance.gold);
        Assert.Equal(4, GameManager.Instance.slotArmyInGame);
        Assert.Equal(3, PlayerPrefs.GetInt("Level"));
        Assert.Contains("panels: panelHome, worldMap", Run("screen"));
    }
    #endregion

    #region J3
    [Fact]
    public void J3_WorldMap_ShowsSavedProgress_AndAnOpenNodeOpensItsLevelPanel()
    {
        // Star keys count from 0 while node names count from 1: Level0 gives ButtonLevel1 its
        // three stars, and Level4 gives the two stars the LEVEL 5 panel shows.
        PlayerPrefs.SetInt("Level0", 3);
        PlayerPrefs.SetInt("Level4", 2);
        LoadSavedGame(5, 2, 0);

        Assert.Equal(3, Get<ButtonLevel>("ButtonLevel1").arrayStar.Count(s => s.activeSelf));
        // With Level 5 saved, node 4 is in MapAnim, node 5 is CurrentMap with its marker shown,
        // and node 6 is MapLockAnim.
        Assert.Equal("MapAnim", Get<ButtonLevel>("ButtonLevel4").animator.currentState);
        Assert.Equal("CurrentMap", Get<ButtonLevel>("ButtonLevel5").animator.currentState);
        Assert.True(Get<ButtonLevel>("ButtonLevel5").currentLevel.activeSelf);
        Assert.Equal("MapLockAnim", Get<ButtonLevel>("ButtonLevel6").animator.currentState);

        // ButtonLevel5 sits at world x -1.6.
        Run("down 525 360", "up 525 360", "wait 0.5");
        LevelSetectControl panel = UIManager.Instance.panelSelectLevel;
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal("LEVEL 5", panel.txtLevel.text);
        // The level 5 panel lists a coin reward of 180 and two enemy cards at level 1; the third
        // card's level text is hidden.
        Assert.Equal("180", panel.txtCoinReward.text);
        Assert.Equal("LEVEL 1", panel.arrayEnemyCard[0].txtLevel.text);
        Assert.Equal("LEVEL 1", panel.arrayEnemyCard[1].txtLevel.text);
        Assert.False(panel.arrayEnemyCard[2].txtLevel.gameObject.activeInHierarchy);
        Assert.Equal(2, panel.arrayStar.Count(s => s.activeSelf));
    }

    [Fact]
    public void LevelNode_Locked_OrWhileAPanelIsOpen_DoesNothing()
    {
        LoadSavedGame(2, 2, 0);
        LevelSetectControl panel = UIManager.Instance.panelSelectLevel;

        // With Level 2 saved, node 3 is locked, so its tap leaves the panel closed.
        Run("tap ButtonLevel@ButtonLevel3 Click", "wait 0.5");
        Assert.False(panel.gameObject.activeSelf);

        // While the LEVEL 2 panel is open, a tap on node 1 changes neither the title nor
        // GameManager.level, which holds 1 for that panel; closing the panel lets node 1 through.
        Run("tap ButtonLevel@ButtonLevel2 Click", "wait 0.5", "tap ButtonLevel@ButtonLevel1 Click");
        Assert.Equal("LEVEL 2", panel.txtLevel.text);
        Assert.Equal(1, GameManager.Instance.level);

        Run("tap LevelSetectControl UnActivePanelInforLevel", "wait 0.5", "tap ButtonLevel@ButtonLevel1 Click");
        Assert.Equal("LEVEL 1", panel.txtLevel.text);
    }

    [Fact]
    public void WorldMap_Drag_MovesTheMapWithinItsBounds()
    {
        LoadSavedGame(1, 2, 0);
        Transform map = GameManager.Instance.worldMap.transform;

        // A 300-pixel drag to the left leaves the map between -4.5 and -3.8 after a second; the
        // ranges allow slack around where it settles.
        Run("drag 900 500 600 500", "wait 1");
        Assert.InRange(map.position.x, -4.5f, -3.8f);

        // A 1000-pixel drag to the right stops the map between 0 and 1 rather than following the
        // full drag.
        Run("drag 200 500 1200 500", "wait 2");
        Assert.InRange(map.position.x, -0.01f, 1.01f);

        // Eight 1100-pixel drags to the left end near -30, the opposite bound.
        for (int i = 0; i < 8; i++)
        {
            Run("drag 1200 500 100 500");
        }
        Run("wait 2");
        Assert.InRange(map.position.x, -30.01f, -29f);
    }

    [Fact]
    public void Cheats_AddTenThousandGold_AndOpenTheNextLevel()
    {
        LoadSavedGame(1, 2, 300);

        Run("tap HomeControl CheatGold", "tap HomeControl CheatLevel");
        Assert.Equal(10300, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));

        // After returning to the main menu and starting again, the level 2 node opens its panel,
        // so the map reads the raised Level.
        Run("tap HomeControl BtnMainMenu", "tap HomeControl TouchToStart", "tap ButtonLevel@ButtonLevel2 Click", "wait 0.5");
        Assert.Equal("LEVEL 2", UIManager.Instance.panelSelectLevel.txtLevel.text);
    }
    #endregion

    #region J4
    [Fact]
    public void J4_ArmySelect_OffersUnlockedTypes_FillsSlots_AndStartsTheBattle()
    {
        LoadSavedGame(1, 2, 0);
        OpenArmySelect();
        ArmySelectControl select = UIManager.Instance.panelSelectArmy;
        ButtonArmyIsSelected[] slots = select.arrayButtonArmyIsSelected;

        // With two slots saved, only HUMAN and ARCHERS are offered, and slot index 2, beyond the
        // two open slots, shows its lock.
        Assert.Equal(new[] { "SelectHUMAN", "SelectARCHERS" },
            select.arrayButtonArmySelect.Where(b => b.gameObject.activeInHierarchy).Select(b => b.name).ToArray());
        Assert.True(slots[2].spriteLock.gameObject.activeSelf);

        // A second ARCHERS tap adds no second ARCHERS, and HUMAN then goes to the next free slot.
        Run("tap ButtonArmySelect@SelectARCHERS ButtonClick", "tap ButtonArmySelect@SelectARCHERS ButtonClick");
        Assert.Equal(TYPE_ARMY.ARCHERS, slots[0].type);
        Assert.Equal(TYPE_ARMY.NULL, slots[1].type);
        Run("tap ButtonArmySelect@SelectHUMAN ButtonClick");
        Assert.Equal(TYPE_ARMY.HUMAN, slots[1].type);

        // Start opens the game panel with buttons matching the slots: ARCHERS first, the second
        // button open, the third locked.
        Run("tap ArmySelectControl ButtonStart", "wait 0.5");
        Assert.Contains("panels: panelMainGame", Run("screen"));
        MainGameControl game = UIManager.Instance.panelMainGame;
        Assert.Equal(TYPE_ARMY.ARCHERS, game.arrayButtonArmy[0].type);
        Assert.False(game.arrayButtonArmy[1].isLock);
        Assert.True(game.arrayButtonArmy[2].isLock);
        Assert.Equal("START BATTLE !!!", UIManager.Instance.txtStart.text);
    }

    [Fact]
    public void ArmySelect_FullSlotsIgnoreAnotherType_TappingASlotClearsItForTheNext()
    {
        LoadSavedGame(1, 1, 0);
        OpenArmySelect();
        ButtonArmyIsSelected[] slots = UIManager.Instance.panelSelectArmy.arrayButtonArmyIsSelected;

        // With one slot, ARCHERS after HUMAN is ignored; tapping the filled slot clears it, and
        // the next select fills it again.
        Run("tap ButtonArmySelect@SelectHUMAN ButtonClick", "tap ButtonArmySelect@SelectARCHERS ButtonClick");
        Assert.Equal(TYPE_ARMY.HUMAN, slots[0].type);
        Assert.Equal(TYPE_ARMY.NULL, slots[1].type);

        Run("tap ButtonArmyIsSelected@Slot0 ButtonClick");
        Assert.Equal(TYPE_ARMY.NULL, slots[0].type);
        Run("tap ButtonArmySelect@SelectARCHERS ButtonClick");
        Assert.Equal(TYPE_ARMY.ARCHERS, slots[0].type);
    }

    [Fact]
    public void LockedSlot_YesUnlocksItForGold_OrOffersTheAdsWhenShort()
    {
        LoadSavedGame(1, 2, 2500);
        OpenArmySelect();
        ButtonArmyIsSelected slot = UIManager.Instance.panelSelectArmy.arrayButtonArmyIsSelected[2];

        // Slot index 2 shows a price of 2000; Yes with 2500 gold raises Slot_Army to 3 and leaves
        // 500.
        Run("tap ButtonArmyIsSelected@Slot2 ButtonClick", "wait 0.5");
        Assert.Equal("2000", UIManager.Instance.panelSelectArmy.panelQuestionUnlock.txtValuePrice.text);
        Run("tap PanelQuestionUnlock ButtonYes", "wait 0.5");
        Assert.False(slot.isUnLock);
        Assert.Equal(3, PlayerPrefs.GetInt("Slot_Army"));
        Assert.Equal(500, PlayerPrefs.GetInt("Gold"));

        // Slot 3 with only 500 gold brings the ads offer instead, changing neither slot count nor
        // gold.
        Run("tap ButtonArmyIsSelected@Slot3 ButtonClick", "wait 0.5", "tap PanelQuestionUnlock ButtonYes", "wait 0.5");
        PanelQuestShop quest = UIManager.Instance.panelQuest;
        Assert.Equal("Not enough gold!!! Do you want to watch ADS to get 1000 coin?", quest.txtTitle.text);
        Assert.True(quest.btnWatch.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("Slot_Army"));
        Assert.Equal(500, PlayerPrefs.GetInt("Gold"));
    }

    [Fact]
    public void Start_WithNoUnitChosen_SaysPleaseSelectArmy_AndStaysOnTheSelection()
    {
        LoadSavedGame(1, 2, 0);
        OpenArmySelect();

        // With both slots empty, Start shows the message, the selection stays open and the game
        // panel does not open.
        Run("tap ArmySelectControl ButtonStart", "wait 0.5");
        Assert.Equal("Please select army", UIManager.Instance.panelQuest.txtTitle.text);
        Assert.True(UIManager.Instance.panelSelectArmy.gameObject.activeSelf);
        Assert.False(UIManager.Instance.panelMainGame.gameObject.activeSelf);
    }
    #endregion
}
