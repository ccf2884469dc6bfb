/// <summary>
/// Places a video can be offered from; UnlockPlayer is the only one.
/// </summary>
public enum VideoLocation
{
    UnlockPlayer
}
