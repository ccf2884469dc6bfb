using System;
using UnityEngine;

/// <summary>
/// Stats of one unit type at one level. The tables hold the base values; GetInforPerLevel grows
/// a copy for a level.
/// </summary>
[Serializable]
public class Army_Infor
{
    public int baseDamage;
    public int baseHealth;
    public float baseSpeed;
    public int manaDead;
    public int levelSprite;
    public int priceUpgradeNextLevel;
    public int armor;
    public int resismagic;
    public int baseCritPercent;
    public int baseShieldPercent;
    public int baseStunPercent;
    public int baseBerserk;

    /// <summary>
    /// Returns a new info grown from these base values by the rule of Army.GetArmyInfor; this
    /// entry is left unchanged.
    /// </summary>
    public Army_Infor GetInforPerLevel(int level)
    {
        Army_Infor infor = (Army_Infor)MemberwiseClone();
        infor.baseHealth += infor.baseHealth * level * GameConfig.PERCENT_UPGRADE / 100;
        infor.baseDamage += infor.baseDamage * level * GameConfig.PERCENT_UPGRADE / 100;
        infor.armor += infor.armor * level * GameConfig.PERCENT_UPGRADE / 100;
        infor.resismagic += infor.resismagic * level * GameConfig.PERCENT_UPGRADE / 100;
        if (level > 1)
        {
            infor.priceUpgradeNextLevel = (int)Mathf.Pow(2, (level - 1)) * infor.priceUpgradeNextLevel;
        }
        // The chance values grow by one fixed step past the base level.
        if (level > 0)
        {
            infor.baseCritPercent += infor.baseCritPercent * GameConfig.PERCENT_UPGRADE / 100;
            infor.baseShieldPercent += infor.baseShieldPercent * GameConfig.PERCENT_UPGRADE / 100;
            infor.baseStunPercent += infor.baseStunPercent * GameConfig.PERCENT_UPGRADE / 100;
            infor.baseBerserk += infor.baseBerserk * GameConfig.PERCENT_UPGRADE / 100;
        }
        return infor;
    }
}
