/*
 * Plays whole battles through the commands a player's taps send. Save writes a PlayerPrefs
 * profile, Scene.Load brings up the game, StartLevel taps from the home screen through the map,
 * level and unit choice into a battle, and Run then buys units, casts skills and lets time pass.
 * Every test calls Save, then Scene.Load, then StartLevel, and StartLevel's first tap is on the
 * home screen the load shows. Unit looks up one unit of a type in GameManager's active sets. Some
 * rules are reached through private GameManager members by reflection, so renaming mNumberWave,
 * InitWavePool, mTimePlay or mNextTypeEnemy makes GetField or GetMethod return null and those
 * tests throw.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// J5 and J6: battles played through the player's commands, then the rules they rest on.
/// </summary>
public class BattleTests : SceneTest
{
    #region Helpers
    /// <summary>A save past the tutorial with the given unit types at the given level.</summary>
    internal static void Save(int unitLevel, params string[] types)
    {
        // Slot_Army 6 opens all six army slots (the Screen test sets 2 and sees four locked), and
        // Level_ArmyCASTLE 1 is the castle level whose volley J6 counts as 55.
        PlayerPrefs.SetInt("Login_First", 1);
        PlayerPrefs.SetInt("Level", 40);
        PlayerPrefs.SetInt("Slot_Army", 6);
        PlayerPrefs.SetInt("Level_ArmyCASTLE", 1);
        // Every skill is set to level 1 under its enum name, so each skill button is usable in
        // battle.
        foreach (SkillType s in Enum.GetValues(typeof(SkillType)))
        {
            PlayerPrefs.SetInt(s.ToString(), 1);
        }
        // Each unit type gets the same level under Level_Army plus its name; the names must match
        // TYPE_ARMY names such as HUMAN or ARCHERS.
        foreach (string t in types)
        {
            PlayerPrefs.SetInt("Level_Army" + t, unitLevel);
        }
    }

    /// <summary>Opens the level on the map, picks the units and starts the battle.</summary>
    internal static void StartLevel(int level, params string[] types)
    {
        // Each panel gets 1 of waiting to open. Types are picked in the given order, and the tests
        // later buy them as ButtonArmy0, 1, 2 in that same order. No wait follows ButtonStart, so
        // callers wait before reading the battle.
        Run("tap HomeControl TouchToStart", "wait 1", "tap ButtonLevel@ButtonLevel" + level + " Click", "wait 1",
            "tap LevelSetectControl ButtonPlay");
        foreach (string t in types)
        {
            Run("tap ButtonArmySelect@Select" + t + " ButtonClick");
        }
        Run("tap ArmySelectControl ButtonStart");
    }

    /// <summary>
    /// Returns the first unit of the type met in the set, or null when there is none; a HashSet has
    /// no set order, so with several of one type any of them may come back.
    /// </summary>
    internal static Army Unit(HashSet<Army> set, TYPE_ARMY type)
    {
        foreach (Army a in set)
        {
            if (a.GetTypeArmy() == type)
            {
                return a;
            }
        }
        return null;
    }

    static GameManager Gm { get { return GameManager.Instance; } }
    #endregion

    [Fact]
    public void J5_Level1_KeepBuyingUnits_WinsWithStarsGoldAndSave()
    {
        Save(1, "HUMAN", "ARCHERS");
        Scene.Load();
        StartLevel(1, "HUMAN", "ARCHERS");
        Assert.Equal("START BATTLE !!!", UIManager.Instance.txtStart.text);
        Assert.Contains("WAVE: 0/4", Run("wait 2", "screen"));
        Assert.Equal(GameState.Playing, Gm.gameState);
        Assert.Equal("04:58", UIManager.Instance.panelMainGame.txtTime.text);

        // Buys a Human and an Archer every 2 of waiting, for up to 60 rounds (120 in all), and
        // stops as soon as the battle leaves Playing.
        for (int i = 0; i < 60 && Gm.gameState == GameState.Playing; i++)
        {
            Run("tap ButtonArmy@ButtonArmy0 ButtonArmyClick", "tap ButtonArmy@ButtonArmy1 ButtonArmyClick", "wait 2");
        }

        Assert.Equal(GameState.Win, Gm.gameState);
        // Level0 holds level 1's stars; gold is 100 plus 20 per star, so 2 stars give 140, and the
        // win panel shows that same total.
        int stars = PlayerPrefs.GetInt("Level0");
        Assert.InRange(stars, 1, 3);
        Assert.Equal(100 + stars * 20, PlayerPrefs.GetInt("Gold"));
        Assert.True(UIManager.Instance.panelMainGame.panelWin.gameObject.activeSelf);
        Assert.Equal((100 + stars * 20).ToString(), UIManager.Instance.panelMainGame.panelWin.txtTotalValue.text);
        Assert.True(Gm.spiritNumber > 0);

        Run("tap WinPanel ButtonNext", "wait 1");
        Assert.True(UIManager.Instance.panelHome.gameObject.activeSelf);
    }

    [Fact]
    public void J5_Level1_BuyingNothing_IsLostWhenTheCastleFalls()
    {
        Save(1, "HUMAN");
        Scene.Load();
        StartLevel(1, "HUMAN");
        // Mana is read after 3 and must have grown 20 later with nothing bought.
        Run("wait 3");
        int mana = Gm.mana;
        Run("wait 20");
        Assert.True(Gm.mana > mana);
        Assert.Equal("Wave : 1", UIManager.Instance.txtStart.text);
        // Up to 30 waits of 5, 150 in all, for the undefended castle to fall.
        for (int i = 0; i < 30 && Gm.gameState == GameState.Playing; i++)
        {
            Run("wait 5");
        }
        Assert.Equal(GameState.Lose, Gm.gameState);
        Assert.True(Gm.castle.mHealth <= 0);
        Assert.True(UIManager.Instance.panelMainGame.panelGameOver.gameObject.activeSelf);

        Run("tap GameOverPanel@panelGameOver ButtonMainMenu", "wait 1");
        // Leaving by the main menu clears the enemies.
        Assert.Empty(Gm.listEnemyActive);
    }

    [Fact]
    public void J5_BossLevel_WaveMana_EndOfWaveEnemies_BossAndDebugSpawner()
    {
        Save(1, "HUMAN");
        Scene.Load();
        StartLevel(5, "HUMAN");
        Run("wait 2");
        // Level 5 has a boss: the Berserker comes once the enemy castle falls to 4000 or less.
        Assert.True(Gm.castleEnemy.mHealth > 4000);
        Assert.Null(Unit(Gm.listEnemyActive, TYPE_ARMY.BERSERKER));
        // The command strikes the enemy castle for 1000 Physic, and the boss must be listed right
        // after, with no wait in between.
        Run("tap CastleEnemyControl TakeDamage 1000 Physic");
        Assert.NotNull(Unit(Gm.listEnemyActive, TYPE_ARMY.BERSERKER));
        int count = Gm.listEnemyActive.Count;
        // EnemyInit Click adds exactly one enemy.
        Run("tap EnemyInit Click");
        Assert.Equal(count + 1, Gm.listEnemyActive.Count);

        // After 30 game seconds the first wave gets its mana and shows its number.
        Run("wait 15");
        Assert.Equal("Wave : 1", UIManager.Instance.txtStart.text);
        // manaEnemy may not exceed the first wave's meat from the level data.
        Assert.True(Gm.manaEnemy <= Gm.levelInfor.meatInWave[0]);

        // With no wave left, the end-of-waves boss comes and the counter shows full.
        typeof(GameManager).GetField("mNumberWave", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Gm, 0);
        typeof(GameManager).GetMethod("InitWavePool", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Gm, null);
        Assert.Equal("WAVE: 4/4", UIManager.Instance.panelMainGame.wave.text);
        Army boss = null;
        foreach (Army a in Gm.listEnemyActive)
        {
            // The end-of-waves boss is picked out as a HUMAN with exactly 5000 health.
            if (a.GetTypeArmy() == TYPE_ARMY.HUMAN && a.mHealth == 5000)
            {
                boss = a;
            }
        }
        Assert.NotNull(boss);
    }

    [Fact]
    public void J6_Skills_PaidInSpirit_Volley_ManaUpgrade_PauseSpeedAndEndPanels()
    {
        Save(1, "HUMAN");
        Scene.Load();
        StartLevel(3, "HUMAN");
        // 14 of waiting lets the first enemy Human appear; otherwise Unit returns null and the
        // next line throws.
        Run("wait 14");
        Army enemy = Unit(Gm.listEnemyActive, TYPE_ARMY.HUMAN);
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(enemy.transform.position));
        Run("tap ButtonSkill@ButtonThunder ButtonThunderDown");
        Assert.False(Gm.effectSkillSpecific.gameObject.activeSelf);   // refused without spirit
        Gm.AddSpirit(100);
        Run("tap ButtonSkill@ButtonThunder ButtonThunderDown");
        Assert.True(Gm.effectSkillSpecific.gameObject.activeSelf);
        Assert.Equal(100, Gm.spiritNumber);                             // aiming costs nothing
        Run("tap ButtonSkill@ButtonThunder ButtonThunderUp", "wait 1");
        Assert.False(Gm.listEnemyActive.Contains(enemy));                // struck at the pointer
        Assert.Equal(70 + 1, Gm.spiritNumber);                           // 30 paid, 1 back for the kill

        Run("tap ButtonArmy@ButtonArmy0 ButtonArmyClick", "wait 1");
        Army mine = Unit(Gm.listArmyActive, TYPE_ARMY.HUMAN);
        // 60 Physic on a Human, which has no armour, takes 60 off; after the heal its health must
        // be 110.
        mine.TakeDamage(60, TypeAttack.Physic);
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(mine.transform.position));
        int spirit = Gm.spiritNumber;
        Run("tap ButtonSkill@ButtonHeal ButtonHeal", "wait 1");
        Assert.Equal(110, mine.mHealth);
        Assert.InRange(Gm.spiritNumber, spirit - 20, spirit - 18);      // 20 paid, the heal hurts enemies it touches

        spirit = Gm.spiritNumber;
        Run("tap ButtonSkill@ButtonBerserk ButtonBerserkUp");
        Assert.Equal(State.Berserk, mine.currentEffect[0].GetTypeState());
        Assert.Equal(spirit - 50, Gm.spiritNumber);
        Run("tap ButtonSkill@ButtonFreeze ButtonFreeze");                 // refused: 40 needed
        // Worked: spirit was 71, then 51 to 53 after the heal, then 1 to 3 after Berserk's 50,
        // below the 40 Freeze needs; the 40 added makes 41 to 43.
        Gm.AddSpirit(40);
        Run("wait 2", "tap ButtonSkill@ButtonFreeze ButtonFreeze");
        // Every listed enemy must be in Freeze; an empty list would pass without any check.
        foreach (Army a in Gm.listEnemyActive)
        {
            Assert.Equal(State.Freeze, a.currentState.GetTypeState());
        }

        // The volley after its charge: every enemy takes the castle's damage (55 at castle level 1; a Human has no armour).
        Run("wait 10");
        Army target = Unit(Gm.listEnemyActive, TYPE_ARMY.HUMAN);
        int health = target.mHealth;
        Run("tap ButtonSkillArrow Click");
        Assert.Equal(health - 55, target.mHealth);

        Gm.mana = 1000;
        // Five upgrades take it to its top level, shown as MAX.
        for (int i = 0; i < 5; i++)
        {
            Run("tap ButtonUpgradeManaSpeed Click");
        }
        Assert.InRange(Gm.mana, 1000 - 750, 1000 - 700);                // 50+100+150+200+250 paid, a few frames of income
        Assert.Equal("MAX", UIManager.Instance.panelMainGame.btnUpgradeManaSpeed.txtLevel.text);

        int units = Gm.listArmyActive.Count;
        // 2 pass while paused; the same unit count after resuming shows that none were lost or
        // added.
        Run("tap MainGameControl PauseGame", "wait 2");
        Assert.Equal(GameState.Pause, Gm.gameState);
        Run("tap GameOverPanel@panelPauseGame ButtonResum");
        Assert.Equal(GameState.Playing, Gm.gameState);
        Assert.Equal(units, Gm.listArmyActive.Count);

        // Speed steps on each tap: the first shows x1, and two more reach x4, where gameSpeed is
        // 2.
        Run("tap MainGameControl SetGameSpeed");
        Assert.Equal("x1", UIManager.Instance.panelMainGame.txtTextGameSpeed.text);
        Run("tap MainGameControl SetGameSpeed", "tap MainGameControl SetGameSpeed");
        Assert.Equal(2f, Gm.gameSpeed);
        Assert.Equal("x4", UIManager.Instance.panelMainGame.txtTextGameSpeed.text);

        // A 100000 hit on the player's castle loses the battle; Replay leads to the level
        // selection.
        Gm.castle.TakeDamage(100000, TypeAttack.Physic);
        Run("wait 1", "tap GameOverPanel@panelGameOver ButtonReplay", "wait 1");
        Assert.True(UIManager.Instance.panelSelectLevel.gameObject.activeSelf);
    }

    [Fact]
    public void Rules_PanelSkills_ThunderPaysOnItsRelease_HealOnceOnItsPress()
    {
        Save(1, "HUMAN");
        Scene.Load();
        StartLevel(3, "HUMAN");
        Run("wait 14");
        UIManager.Instance.panelMainGame.panelControl.numberSpirit = 30;
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(Unit(Gm.listEnemyActive, TYPE_ARMY.HUMAN).transform.position));
        Gm.AddSpirit(30);
        // With 30 spirit, Thunder pressed and released on the panel leaves 0 and hides its aiming
        // effect.
        Run("tap PanelControl ButtonThunderDown", "tap PanelControl ButtonSkillUp");
        Assert.Equal(0, Gm.spiritNumber);
        Assert.False(Gm.effectSkillSpecific.gameObject.activeSelf);
        Gm.AddSpirit(60);
        // Of the 60 added, 30 remain after Heal is pressed and ButtonSkillUp follows, so the
        // release takes nothing more.
        Run("tap PanelControl ButtonHeal", "tap PanelControl ButtonSkillUp");
        Assert.Equal(30, Gm.spiritNumber);
    }

    [Fact]
    public void Rules_StarsByTimeLeft()
    {
        Save(1, "HUMAN");
        Scene.Load();
        StartLevel(1, "HUMAN");
        Run("wait 2");
        // mTimePlay is set straight before each Win: 100 must give 1 star, 150 give 2 and 210 give
        // 3.
        FieldInfo time = typeof(GameManager).GetField("mTimePlay", BindingFlags.NonPublic | BindingFlags.Instance);
        float[] left = { 100f, 150f, 210f };
        for (int stars = 1; stars <= 3; stars++)
        {
            // Win is called three times in one battle, so the state is set back to Playing before
            // each call.
            Gm.gameState = GameState.Playing;
            time.SetValue(Gm, left[stars - 1]);
            Gm.Win();
            Assert.Equal(stars, PlayerPrefs.GetInt("Level0"));
        }
    }

    [Fact]
    public void Rules_LevelEnemies_EvolutionBySide_PriestTargetDies_EvolutionIsPaid()
    {
        Save(1, "HUMAN", "PRIEST");
        // 5000 gold pays for the evolution, which takes 2000.
        PlayerPrefs.SetInt("Gold", 5000);
        Scene.Load();
        Run("tap HomeControl TouchToStart", "wait 1", "tap HomeControl BtnUpgrade", "wait 1", "tap UpgradeManager BtnUpgradeArmy", "wait 1",
            "tap ButtonArmyUpgrade@ButtonHUMAN ButtonArmyUpgradeClick", "tap InforPanelControl ButtonEvolution");
        Assert.Equal(1, PlayerPrefs.GetInt("EvolutionHUMAN"));
        Assert.Equal(5000 - 2000, PlayerPrefs.GetInt("Gold"));
        Assert.Equal("3000", UIManager.Instance.panelUpgradeArmy.txtGold.text);

        // The player's evolved unit gets its bonus; an enemy made from the same pooled unit does not.
        Run("tap UpgradeArmy BtnBack", "wait 1");
        StartLevel(19, "HUMAN", "PRIEST");
        Gm.mana = 1000;
        Run("wait 1", "tap ButtonArmy@ButtonArmy0 ButtonArmyClick");
        Army human = Unit(Gm.listArmyActive, TYPE_ARMY.HUMAN);
        // Worked: a base of 150 gives 150 + (int)37.5 = 187, the cast dropping the fraction.
        int health = Gm.arrayCurrenLevelArmyInfor[(int)TYPE_ARMY.HUMAN].baseHealth;
        Assert.Equal(health + (int)(health * 0.25f), human.mHealth);
        human.TakeDamage(-10, TypeAttack.Magic);                          // a heal at full health keeps the bonus
        Assert.Equal(health + (int)(health * 0.25f), human.mHealth);
        // The dead Human goes back to the pool, and InitEnemy hands out that same object, which
        // must now carry the enemy level's health with no evolution bonus.
        human.TakeDamage(100000, TypeAttack.Physic);
        Run("wait 1");
        Army enemy = Gm.InitEnemy(TYPE_ARMY.HUMAN);
        Assert.Same(human, enemy);
        Assert.Equal(Gm.arrayEnemyCurrentLevel[(int)TYPE_ARMY.HUMAN].baseHealth, enemy.mHealth);

        // A Priest whose target dies lets it go and carries on.
        Army priest = Gm.InitEnemy(TYPE_ARMY.PRIEST);
        // The Human is placed 1 left of the enemy Priest and 0.5 below it, so after 1 it is in the
        // Priest's collision list.
        enemy.transform.position = priest.transform.position - new Vector3(1, 0.5f, 0);
        Run("wait 1");
        Assert.Contains(enemy, priest.listArmyCollision);
        enemy.TakeDamage(100000, TypeAttack.Physic);
        // Run returns its output, which must report no error while the Priest drops its dead
        // target.
        Assert.DoesNotContain("error", Run("wait 2"));
        Assert.DoesNotContain(enemy, priest.listArmyCollision);

        // Another level draws its enemies from its own list from the first one on, whatever this one drew last.
        FieldInfo next = typeof(GameManager).GetField("mNextTypeEnemy", BindingFlags.NonPublic | BindingFlags.Instance);
        // Waits up to 30 (60 steps of 0.5) until this level's next enemy type is no longer HUMAN,
        // so the level being left has another type queued.
        for (int i = 0; i < 60 && (TYPE_ARMY)next.GetValue(Gm) == TYPE_ARMY.HUMAN; i++)
        {
            Run("wait 0.5");
        }
        Assert.NotEqual(TYPE_ARMY.HUMAN, next.GetValue(Gm));
        // Loses the battle, goes back to the map and starts level 1 with only the Human picked.
        Run("tap CastleControl TakeDamage 100000 Physic", "wait 1", "tap GameOverPanel@panelGameOver ButtonMainMenu", "wait 1",
            "tap ButtonLevel@ButtonLevel1 Click", "wait 1", "tap LevelSetectControl ButtonPlay", "wait 1",
            "tap ButtonArmySelect@SelectHUMAN ButtonClick", "tap ArmySelectControl ButtonStart");
        HashSet<TYPE_ARMY> types = new HashSet<TYPE_ARMY>();
        // For 20 of waiting every enemy type seen is collected; level 1 must send only Humans.
        for (int i = 0; i < 40; i++)
        {
            Run("wait 0.5");
            foreach (Army a in Gm.listEnemyActive)
            {
                types.Add(a.GetTypeArmy());
            }
        }
        Assert.Equal(new[] { TYPE_ARMY.HUMAN }, types);
    }

    [Fact]
    public void Screen_ShowsMapSelectionPanelsAndUnitStates_TheBattleControlsGoWithTheBattle()
    {
        Save(1, "HUMAN");
        // Level 1 leaves later levels locked, Level0 2 gives level 1 two stars (shown as **), and
        // Slot_Army 2 opens two army slots.
        PlayerPrefs.SetInt("Level", 1);
        PlayerPrefs.SetInt("Level0", 2);
        PlayerPrefs.SetInt("Slot_Army", 2);
        Scene.Load();
        string screen = Run("tap HomeControl TouchToStart", "wait 1", "screen");
        Assert.Contains("map: 1 current **, 2 locked, 3 locked", screen);
        // Eight drags from x 1200 to x 100 scroll the map to its end, where ButtonLevel40 must be
        // on screen.
        for (int i = 0; i < 8; i++)
        {
            Run("drag 1200 500 100 500");
        }
        Run("wait 2");
        Assert.InRange(GameObject.Find("ButtonLevel40").transform.position.x, -8.4f, 8.4f);  // on screen at the map's end

        // Dragging back brings level 1's button into reach again.
        screen = Run("drag 100 500 1200 500", "wait 2", "tap ButtonLevel@ButtonLevel1 Click", "wait 1", "tap LevelSetectControl ButtonPlay", "wait 1",
            "tap ButtonArmySelect@SelectHUMAN ButtonClick", "screen");
        // With two open slots, the other four show as locked with their price.
        Assert.Contains("army: offered HUMAN; slots HUMAN, empty, locked 2000, locked 3000, locked 4000, locked 5000", screen);

        Run("tap ArmySelectControl ButtonStart", "wait 2");
        Gm.mana = 100;
        Run("tap ButtonArmy@ButtonArmy0 ButtonArmyClick");
        Army human = Unit(Gm.listArmyActive, TYPE_ARMY.HUMAN);
        // A freshly bought Human shows none of the status marks.
        Assert.False(human.posFreeze.activeSelf || human.posStun.activeSelf || human.posPoision.activeSelf || human.posShield.activeSelf);
        human.Berserk();
        // The screen lists a unit as its type, side, a number, and its state joined to its effects
        // with a plus sign.
        Assert.Matches(@"\[HUMAN MY_ARMY \d+ Run\+Berserk\]", Run("screen"));

        screen = Run("tap CastleEnemyControl TakeDamage 100000 Physic", "wait 1", "screen");
        Assert.Contains("panelWin", screen);
        // Once the win panel is up, the battle buttons are hidden, and tapping one returns this
        // message instead of acting.
        Assert.Equal("ButtonArmy0 is not shown", Commands.Execute("tap ButtonArmy@ButtonArmy0 ButtonArmyClick"));
        // The boss effect, switched on by hand, must turn itself off within 2 of waiting.
        Gm.bossAppearEffect.SetActive(true);
        Run("wait 2");
        Assert.False(Gm.bossAppearEffect.activeSelf);
    }
}
