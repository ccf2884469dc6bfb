using System;

/// <summary>
/// One unit type of a unit table: its base stats, spawn cost and shop texts.
/// </summary>
[Serializable]
public class Level_Army
{
    public TYPE_ARMY type;
    public Army_Infor armyInfor;
    public int mana;
    public float timeDelay;
    public int priceEvolution;
    public int priceUnlock;
    public string description;
    public string evolutionDes;
}
