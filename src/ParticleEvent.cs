/// <summary>
/// Labels a particle by what triggers it: None, Attack or UI.
/// </summary>
public enum ParticleEvent
{
    None,
    Attack,
    UI
}
