/// <summary>
/// Selects which comparison, greater, less or equal, a check applies.
/// </summary>
public enum ActivationMode 
{
    GreaterThan,
    LessThan,
    Equals
}
