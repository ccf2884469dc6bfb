using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One skill with its info per level. Levels start at 1: level 1 is the first entry of lstLevel.
/// </summary>
[Serializable]
public class Level_Skill
{
    public SkillType type;
    public int levelCurrent;
    public List<SkillInfo> lstLevel;

    public SkillInfo GetLevelInfo()
    {
        return lstLevel[levelCurrent - 1];
    }

    /// <summary>
    /// Raises the level by one and saves it under the skill type's name.
    /// </summary>
    public void UpgradeLevel()
    {
        levelCurrent += 1;
        PlayerPrefs.SetInt(type.ToString(), levelCurrent);
    }
}
