/// <summary>
/// The debug menu; only its button kinds are used.
/// </summary>
public class DebugManager
{
    public enum DebugButtonType
    {
        INCREASE_BUTTON,
        DECREASE_BUTTON
    }
}
