/// <summary>
/// Null is last with value 2, and Poision is the default.
/// </summary>
public enum ArrowType
{
    Poision,
    Fire,
    Null
}
