/// <summary>
/// Kinds of tracked values such as play times, kills, level and gold.
/// </summary>
public enum PropertyType
{
    PlayTimes,
    NumberKill,
    Level,
    Gold,
    Payment,
    Upgrade_Army,
    Unlock_Army
}
