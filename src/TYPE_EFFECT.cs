/// <summary>
/// Kinds of effects, such as damage text, freeze, stun, shield and poison.
/// </summary>
public enum TYPE_EFFECT
{
    SPIRIT,
    TEXT_DAMAGE,
    TAKE_DAMAGE,
    ARROW_EFFECT,
    FREEZE,
    STUN,
    SHIELD,
    POISION,
    FIRE_EFFECT
}
