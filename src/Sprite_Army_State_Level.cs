using System;
using UnityEngine;

/// <summary>
/// The art of one unit type: its icon and, per sprite level, its animations.
/// </summary>
[Serializable]
public class Sprite_Army_State_Level
{
    public Sprite icon;
    public Sprite_Army_State[] arraySprite;
}
