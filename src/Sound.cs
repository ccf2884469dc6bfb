/*
 * Pairs a sound category with an audio clip and lists the music and effect categories.
 */
using UnityEngine;

/// <summary>
/// Serializable so Unity can store and show these pairs in the inspector.
/// </summary>
[System.Serializable]
public struct Sound
{
    public SoundType type;
    public AudioClip clip;
}

public enum SoundType
{
    MusicMainMenu,
    MusicBackground1,
    MusicBackground2,
    MusicWin,
    MusicLose,
    Upgrade,
    Click,
    Storm,
    Die,
    ArrowAtack,
    HumanAttack,
    MusicUpgrade,
    StormArrow,
    UpgradeSucces,
    Tornado,
    Boss,
    BossAlert
}
