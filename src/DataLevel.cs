using System;

/// <summary>
/// Level data written by GameManager's "Write data army"; it holds nothing yet.
/// </summary>
[Serializable]
public class DataLevel
{
}
