/// <summary>
/// Whether an achievement is unlocked; Unlock is 0 and Lock is 1.
/// </summary>
enum StateAchievement
{
    Unlock,
    Lock
}
