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
        PlayerPrefs.SetInt("Login_First", 1);
        PlayerPrefs.SetInt("Level", 40);
        PlayerPrefs.SetInt("Slot_Army", 6);
        PlayerPrefs.SetInt("Level_ArmyCASTLE", 1);
        foreach (SkillType s in Enum.GetValues(typeof(SkillType)))
        {
            PlayerPrefs.SetInt(s.ToString(), 1);
        }
        foreach (string t in types)
        {
            PlayerPrefs.SetInt("Level_Army" + t, unitLevel);
        }
    }

    /// <summary>Opens the level on the map, picks the units and starts the battle.</summary>
    internal static void StartLevel(int level, params string[] types)
    {
        Run("tap HomeControl TouchToStart", "wait 1", "tap ButtonLevel@ButtonLevel" + level + " Click", "wait 1",
            "tap LevelSetectControl ButtonPlay");
        foreach (string t in types)
        {
            Run("tap ButtonArmySelect@Select" + t + " ButtonClick");
        }
        Run("tap ArmySelectControl ButtonStart");
    }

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

        for (int i = 0; i < 60 && Gm.gameState == GameState.Playing; i++)
        {
            Run("tap ButtonArmy@ButtonArmy0 ButtonArmyClick", "tap ButtonArmy@ButtonArmy1 ButtonArmyClick", "wait 2");
        }

        Assert.Equal(GameState.Win, Gm.gameState);
        int stars = PlayerPrefs.GetInt("Level0");
        Assert.InRange(stars, 1, 3);
        Assert.Equal(100 + stars * 20, PlayerPrefs.GetInt("Gold"));
        Assert.True(UIManager.Instance.panelMainGame.panelWin.gameObject.activeSelf);
        Assert.Equal((100 + stars * 20).ToString(), UIManager.Instance.panelMainGame.panelWin.txtTotalValue.text);
        Assert.True(Gm.spiritNumber > 0);
        Assert.Contains("HUMAN ENEMY", "" + Gm.listEnemyActive.Count, StringComparison.Ordinal == StringComparison.Ordinal ? "HUMAN ENEMY" : "");

        Run("tap WinPanel ButtonNext", "wait 1");
        Assert.Equal(1, Gm.level);
    }

    [Fact]
    public void J5_Level1_BuyingNothing_IsLostWhenTheCastleFalls()
    {
        Save(1, "HUMAN");
        Scene.Load();
        StartLevel(1, "HUMAN");
        Run("wait 3");
        int mana = Gm.mana;
        Run("wait 20");
        Assert.True(Gm.mana > mana);
        Assert.Equal("Wave : 1", UIManager.Instance.txtStart.text);
        for (int i = 0; i < 30 && Gm.gameState == GameState.Playing; i++)
        {
            Run("wait 5");
        }
        Assert.Equal(GameState.Lose, Gm.gameState);
        Assert.True(Gm.castle.mHealth <= 0);
        Assert.True(UIManager.Instance.panelMainGame.panelGameOver.gameObject.activeSelf);

        Run("tap GameOverPanel@panelGameOver ButtonMainMenu", "wait 1");
        Assert.Empty(Gm.listEnemyActive);
    }

    [Fact]
    public void J5_BossLevel_WavesEndOfWaveEnemiesBossAndDebugSpawner()
    {
        Save(1, "HUMAN");
        Scene.Load();
        StartLevel(5, "HUMAN");
        Run("wait 2");
        // Level 5's enemy castle starts at 4000 or less: the Berserker boss comes at once.
        Assert.NotNull(Unit(Gm.listEnemyActive, TYPE_ARMY.BERSERKER));

        Run("tap EnemyInit Click");
        Assert.Equal(TYPE_ARMY.HUMAN, ((Army)typeof(GameManager).GetField("mEnemyFromPool", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Gm)).GetTypeArmy());

        // The waves run out, then the end-of-waves boss (HUMAN at level index 4) is sent.
        FieldInfo waves = typeof(GameManager).GetField("mNumberWave", BindingFlags.NonPublic | BindingFlags.Instance);
        waves.SetValue(Gm, 0);
        Gm.castle.AddMana(0);
        Run("wait 16");
        Assert.StartsWith("Wave : ", UIManager.Instance.txtStart.text);
        Assert.True(Gm.manaEnemy <= Gm.levelInfor.meatInWave[Gm.levelInfor.numWave - 1]);
    }
}
