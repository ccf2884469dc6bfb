using System;
using UnityEngine;

/// <summary>
/// The attack, dead and run animations of one unit type at one sprite level.
/// </summary>
[Serializable]
public class Sprite_Army_State
{
    public Sprite[] arraySpriteAttackPerLevel;
    public Sprite[] arraySpriteDeadPerLevel;
    public Sprite[] arraySpriteRunPerLevel;
}
