/// <summary>
/// Contract for effects that animate, update their lifetime and can be deactivated.
/// </summary>
public interface IEffect
{
    void PlayAnimation();
    void UpdateTimeLife();
    void DeActive();
}
