using UnityEngine;
using Xunit;

/// <summary>
/// J1: the player builds the scene and runs Awake and Start.
/// </summary>
public class StartTests : SceneTest
{
    [Fact]
    public void Start_AppliesSavedSettings_LoadsAchievements_PlaysMenuMusic_AndShowsTheTitleMenu()
    {
        PlayerPrefs.SetInt("music", 1);
        PlayerPrefs.SetInt("sound", 1);
        PlayerPrefs.SetInt("property_NumberKill", 7);
        PlayerPrefs.SetInt("achievement_Level1", 1);

        Scene.Load();

        AudioSource music = SoundManager.Instance.mMusicSource;
        Assert.Equal(1f, music.volume);
        Assert.Equal(0.5f, SoundManager.Instance.mSfxSource.volume);
        Assert.Equal(7, AchievementManager.Instance.GetProperty(PropertyType.NumberKill).value);
        Assert.True(AchievementManager.Instance.listAchievements[(int)AchievementType.Level1].unclocked);
        Assert.Equal(16, UIManager.Instance.panelAchievement.lstAchivementElemnt.Count);
        Assert.Equal("MusicMainMenu", music.clip.name);
        Assert.True(music.isPlaying);
        Assert.True(UIManager.Instance.panelHome.panelMainMenu.activeInHierarchy);
        Assert.False(UIManager.Instance.panelMainGame.gameObject.activeSelf);
        Assert.False(GameManager.Instance.worldMap.gameObject.activeSelf);
        Assert.Equal(GameState.MainMenu, GameManager.Instance.gameState);

        string screen = Commands.Execute("screen");
        Assert.Contains("panels: panelHome", screen);
        Assert.Contains("TOUCH TO START", screen);
        Assert.Contains("music: MusicMainMenu playing", screen);
        Assert.StartsWith("unknown command", Commands.Execute("foo"));
    }
}
