using System;
using System.Collections.Generic;

/// <summary>
/// A unit table, one entry per TYPE_ARMY value in enum order.
/// </summary>
[Serializable]
public class DataUnit
{
    public List<Level_Army> lstArmy;
}
