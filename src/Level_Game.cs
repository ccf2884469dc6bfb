using System;

/// <summary>
/// One level: its reward, the enemy types with their levels, the boss and the waves.
/// </summary>
[Serializable]
public class Level_Game
{
    public int coin;
    public int coinOfStar;
    public TYPE_ARMY[] armyList;
    // Level of each entry of armyList, in the same order.
    public int[] armyLevel;
    public bool haveBoss;
    public int numWave;
    // Enemy mana given at the start of each wave.
    public int[] meatInWave;
}
