/// <summary>
/// Classifies an attack as Physic or Magic.
/// </summary>
public enum TypeAttack
{
    Physic,
    Magic
}
