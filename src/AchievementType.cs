/// <summary>
/// Achievement identifiers.
/// </summary>
public enum AchievementType
{
    Play30Minutes,
    Level1,
    Upgrade1,
    UpgradeLevel10,
    Level20,
    Have10KGold,
    Kill20Enemy,
    Kill100Enemy,
    Kill1000Enemy,
    Kill10000Enemy,
    Have50KGold,
    Have100KGold,
    Play60Minutes,
    Level10,
    Level30,
    Level40,
    /// <summary>
    /// Limit comes after all sixteen achievements, so its value, 16, equals their count.
    /// </summary>
    Limit
}
