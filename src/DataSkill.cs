using System;
using System.Collections.Generic;

/// <summary>
/// The skill table, one entry per SkillType value in enum order.
/// </summary>
[Serializable]
public class DataSkill
{
    public List<Level_Skill> lstSkillInfo;
}
