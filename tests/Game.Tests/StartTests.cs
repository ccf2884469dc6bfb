/*
 * Plays the title screen of the loaded scene. One test checks what Awake and Start make of saved
 * settings and progress. The other drives the command layer to show three things: taps reach only
 * objects on screen and public handlers, presses go through buttons, and disabled buttons do
 * nothing. Both tests write PlayerPrefs before Scene.Load so the load reads them.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// J1: the player builds the scene and runs Awake and Start; its commands reach only what the
/// screen offers.
/// </summary>
public class StartTests : SceneTest
{
    [Fact]
    public void Start_AppliesSavedSettings_LoadsAchievements_PlaysMenuMusic_AndShowsTheTitleMenu()
    {
        // These preferences must exist before Scene.Load, because the asserts read what the load
        // takes from them: music on gives the music source volume 1, the kill count 7 returns
        // through GetProperty, and Level1 shows as unlocked.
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

        // The screen command returns one string listing the open panels, the visible texts and the
        // music state; a command it does not know yields a reply beginning with unknown command.
        string screen = Commands.Execute("screen");
        Assert.Contains("panels: panelHome", screen);
        Assert.Contains("TOUCH TO START", screen);
        Assert.Contains("music: MusicMainMenu playing", screen);
        Assert.StartsWith("unknown command", Commands.Execute("foo"));
    }

    [Fact]
    public void Tap_ReachesOnlyShownObjectsAndPublicHandlers_PressesGoThroughTheirButtons()
    {
        // Gold starts at 0, so the later balance of 200 comes from the claim alone; the taps go
        // title, level 1 node, Play, reaching army selection.
        BattleTests.Save(1, "HUMAN");
        PlayerPrefs.SetInt("Gold", 0);
        PlayerPrefs.SetInt("achievement_Level1", 1);
        Scene.Load();
        Run("tap HomeControl TouchToStart", "wait 1", "tap ButtonLevel@ButtonLevel1 Click", "wait 1", "tap LevelSetectControl ButtonPlay", "wait 1");
        // The KNIGHT select button is not shown here, so the tap is refused by object name and
        // slot 0 keeps NULL.
        Assert.Equal("SelectKNIGHT is not shown", Commands.Execute("tap ButtonArmySelect@SelectKNIGHT ButtonClick"));
        Assert.Equal(TYPE_ARMY.NULL, UIManager.Instance.panelSelectArmy.arrayButtonArmyIsSelected[0].type);

        // A claim pays once; a disabled claim button does nothing.
        string output = Run("tap ArmySelectControl ButtonBack", "wait 1", "tap HomeControl BtnAchievement", "wait 1", "tap AchivementElement@AchievementLevel1 ButtonClaimClick",
            "tap AchivementElement@AchievementLevel1 ButtonClaimClick", "press AchievementLevel20/buttonClaim");
        Assert.Equal(200, PlayerPrefs.GetInt("Gold"));
        Assert.Contains("buttonClaim is disabled", output);

        // Later and Never are private: only their buttons reach them, and only while the prompt shows.
        RateUsManager rate = GameManager.Instance.rateManager;
        Assert.StartsWith("OnClickedLater on RateUsManager is not", Commands.Execute("tap RateUsManager OnClickedLater"));
        Assert.Equal("btnNever is not shown", Commands.Execute("press btnNever"));
        // Setting the played-level counter to 5 and calling CheckIfPromptRateDialogue shows the
        // prompt; Later hides it and puts the counter to 0, Never puts it to -10, and neither
        // changes gold.
        PlayerPrefs.SetInt("NUMOFLEVELPLAYED", 5);
        rate.CheckIfPromptRateDialogue();
        Commands.Execute("press btnLater");
        Assert.False(rate.popupRateUs.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("NUMOFLEVELPLAYED"));
        PlayerPrefs.SetInt("NUMOFLEVELPLAYED", 5);
        rate.CheckIfPromptRateDialogue();
        Commands.Execute("press btnNever");
        Assert.Equal(-10, PlayerPrefs.GetInt("NUMOFLEVELPLAYED"));
        Assert.Equal(200, PlayerPrefs.GetInt("Gold"));
    }
}
