/// <summary>
/// Phases of a game session: play, pause, outcomes, tutorial and menu.
/// </summary>
public enum GameState
{
    Playing,
    Pause,
    Lose,
    Win,
    Tutorial,
    MainMenu
}
