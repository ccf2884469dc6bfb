/*
 * Unit tests on the data classes, with no scene. Army_Infor.GetInforPerLevel must return a scaled
 * copy and leave the table entry unchanged. Level_Skill must index its level list from 1, and
 * UpgradeLevel must raise the level and store it in PlayerPrefs under the skill type's name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class DataRulesTests
{
    /// <summary>
    /// Base entry with distinct values, so each scaled field can be told apart in the asserts.
    /// </summary>
    private static Army_Infor MakeBase()
    {
        return new Army_Infor
        {
            baseDamage = 50, baseHealth = 200, baseSpeed = 1.5f, manaDead = 5, levelSprite = 1,
            priceUpgradeNextLevel = 100, armor = 20, resismagic = 30,
            baseCritPercent = 10, baseShieldPercent = 20, baseStunPercent = 30, baseBerserk = 40
        };
    }

    [Fact]
    public void GetInforPerLevel_LevelZero_KeepsTheBaseStats()
    {
        Army_Infor infor = MakeBase().GetInforPerLevel(0);

        Assert.Equal(200, infor.baseHealth);
        Assert.Equal(50, infor.baseDamage);
        Assert.Equal(20, infor.armor);
        Assert.Equal(30, infor.resismagic);
        Assert.Equal(100, infor.priceUpgradeNextLevel);
        Assert.Equal(1.5f, infor.baseSpeed);
        Assert.Equal(1, infor.levelSprite);
        Assert.Equal(10, infor.baseCritPercent);
    }

    [Fact]
    public void GetInforPerLevel_HigherLevel_GrowsAsArmyGetArmyInfor_AndLeavesTheTable()
    {
        Army_Infor table = MakeBase();
        // Level 3 adds 3 × PERCENT_UPGRADE percent to health, damage, armor and magic resist,
        // using integer division. For example, health becomes 200 + 200·3·p/100.
        int p = GameConfig.PERCENT_UPGRADE;

        Army_Infor infor = table.GetInforPerLevel(3);

        Assert.NotSame(table, infor);
        Assert.Equal(200 + 200 * 3 * p / 100, infor.baseHealth);
        Assert.Equal(50 + 50 * 3 * p / 100, infor.baseDamage);
        Assert.Equal(20 + 20 * 3 * p / 100, infor.armor);
        Assert.Equal(30 + 30 * 3 * p / 100, infor.resismagic);
        // Upgrade price is (level + 1) × base, so 4 × 100 at level 3. Crit and berserk grow by p
        // percent once, not once per level.
        Assert.Equal(4 * 100, infor.priceUpgradeNextLevel);
        Assert.Equal(10 + 10 * p / 100, infor.baseCritPercent);
        Assert.Equal(40 + 40 * p / 100, infor.baseBerserk);
        // The shared table entry is untouched, so a second call gives the same values.
        Assert.Equal(200, table.baseHealth);
        Assert.Equal(100, table.priceUpgradeNextLevel);
        Assert.Equal(10, table.baseCritPercent);
        Assert.Equal(infor.baseHealth, table.GetInforPerLevel(3).baseHealth);
    }

    private static Level_Skill MakeSkill()
    {
        return new Level_Skill
        {
            type = SkillType.THUNDER,
            levelCurrent = 1,
            lstLevel = new List<SkillInfo>
            {
                new SkillInfo { damage = 10, price = 100 },
                new SkillInfo { damage = 20, price = 200 },
                new SkillInfo { damage = 30, price = 300 }
            }
        };
    }

    /// <summary>
    /// levelCurrent 1 reads the first entry (damage 10) and 3 reads the third (damage 30).
    /// </summary>
    [Fact]
    public void GetLevelInfo_IsOneBased()
    {
        Level_Skill skill = MakeSkill();

        Assert.Equal(10, skill.GetLevelInfo().damage);
        skill.levelCurrent = 3;
        Assert.Equal(30, skill.GetLevelInfo().damage);
    }

    [Fact]
    public void UpgradeLevel_RaisesTheLevel_AndSavesItUnderTheSkillName()
    {
        // Points persistentDataPath at a new, uniquely named temp folder for this test.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "skill-" + Guid.NewGuid().ToString("N"));
        Level_Skill skill = MakeSkill();

        skill.UpgradeLevel();

        Assert.Equal(2, skill.levelCurrent);
        Assert.Equal(20, skill.GetLevelInfo().damage);
        // The saved key is the skill type's name; another type's key, FREEZE, still reads 0.
        Assert.Equal(2, PlayerPrefs.GetInt("THUNDER"));
        Assert.Equal(0, PlayerPrefs.GetInt("FREEZE"));
    }
}
