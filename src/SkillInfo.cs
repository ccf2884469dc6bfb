using System;

/// <summary>
/// A skill at one level. price is the gold to reach the next level.
/// </summary>
[Serializable]
public class SkillInfo
{
    public int damage;
    public int soulValue;
    public string description;
    public int price;
    public float timeRemain;
}
