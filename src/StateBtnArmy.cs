/// <summary>
/// Lock state of an army button; UnLock is 0 and Lock is 1.
/// </summary>
enum StateBtnArmy
{
    UnLock,
    Lock
}
