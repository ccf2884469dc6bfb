/*
 * Scene tests that play the meta game: upgrades, achievements, shop and ads, settings, rate-us,
 * analytics and data export. Each test loads the scene through SceneTest and feeds Run command
 * strings such as "tap Component Method args", "press button" and "wait seconds". Run's "screen"
 * command returns panel text that the asserts search. ToHome reaches the home screen with 500
 * gold; StartLevelOne then enters level 1 with the HUMAN army. Outcomes are read from PlayerPrefs
 * keys, GameManager.Instance.gold, the quest dialog title returned by Quest, and the event lists
 * recorded by Analytics and FirebaseAnalytics.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// J7 to J13: upgrades, achievements, shop and ads, settings, rate-us, analytics and the data
/// tools, played from the home screen that follows the tutorial (500 gold).
/// </summary>
public class MetaTests : SceneTest
{
    /// <summary>
    /// Exact title the quest dialog shows whenever a purchase or upgrade costs more gold than the
    /// player has.
    /// </summary>
    const string ADS_OFFER = "Not enough gold!!! Do you want to watch ADS to get 1000 coin?";

    public MetaTests()
    {
        // IAPManager keeps its store in a static field; one left by an earlier test would make
        // this scene's IAPManager skip initialising.
        typeof(IAPManager).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>
    /// Loads the scene, starts, wins the first battle and presses Next, waiting for the panels in
    /// between.
    /// </summary>
    static void ToHome()
    {
        Scene.Load();
        Run("tap HomeControl TouchToStart", "tap GameManager Win", "wait 1", "tap WinPanel ButtonNext", "wait 1");
    }

    /// <summary>
    /// Opens level 1, presses Play, picks HUMAN and starts, then waits 3 s for the battle to be
    /// running.
    /// </summary>
    static void StartLevelOne()
    {
        Run("tap ButtonLevel@ButtonLevel1 Click", "wait 1", "tap LevelSetectControl ButtonPlay", "wait 1",
            "tap ButtonArmySelect@SelectHUMAN ButtonClick", "tap ArmySelectControl ButtonStart", "wait 3");
    }

    /// <summary>
    /// Returns the quest dialog's title only while the dialog is active, and null otherwise.
    /// Comparing against it therefore checks both that the dialog is shown and what it says.
    /// </summary>
    static string Quest()
    {
        PanelQuestShop quest = UIManager.Instance.panelQuest;
        return quest.gameObject.activeSelf ? quest.txtTitle.text : null;
    }

    #region J7 upgrades
    /// <summary>
    /// CheatGold takes the 500 gold to 10500. The HUMAN upgrade costs 100 (10400), unlocking
    /// FIGHTER costs 1000 (9400), the castle upgrade 500 (8900) and THUNDER level 2 costs 1000
    /// (7900), after which the panel shows 2000 for the next level.
    /// </summary>
    [Fact]
    public void UpgradeHub_UpgradesAndUnlocksUnits_TheCastleAndASkill_PayingGold()
    {
        ToHome();
        Run("tap HomeControl CheatGold", "tap HomeControl BtnUpgrade", "wait 1", "tap UpgradeManager BtnUpgradeArmy", "wait 1");

        string screen = Run("tap ButtonArmyUpgrade@ButtonHUMAN ButtonArmyUpgradeClick", "screen");
        Assert.Contains("panelInfor/txtValueDamgeCurrent: 11", screen);
        Assert.Contains("panelInfor/txtValueDamageNext: 12", screen);
        Assert.Contains("panelInfor/txtPrice: 100", screen);
        screen = Run("tap InforPanelControl ButtonUpgrade", "screen");
        Assert.Equal(2, PlayerPrefs.GetInt("Level_ArmyHUMAN"));
        Assert.Contains("ButtonHUMAN/txtLevel: Level 2", screen);
        Assert.Contains("panelInfor/txtValueDamgeCurrent: 12", screen);
        Assert.Equal(10400, PlayerPrefs.GetInt("Gold"));

        screen = Run("tap ButtonArmyUpgrade@ButtonFIGHTER ButtonArmyUpgradeClick", "screen");
        Assert.Contains("ButtonFIGHTER/txtLevel: LOCK", screen);
        Assert.Contains("panelInfor/txtPriceUnLock: 1000", screen);
        Run("tap InforPanelControl ButtonUpgrade");
        Assert.Equal(1, PlayerPrefs.GetInt("Level_ArmyFIGHTER"));
        Assert.Equal(9400, GameManager.Instance.gold);

        Run("tap UpgradeArmy BtnBack", "wait 1", "tap HomeControl BtnUpgrade", "wait 1", "tap UpgradeManager BtnUpgradeBase", "wait 1");
        screen = Run("tap UpgradeBaseElement ButtonUpgrade", "screen");
        Assert.Equal(2, PlayerPrefs.GetInt("Level_ArmyCASTLE"));
        Assert.Contains("panelUpgradeBase/txtLevel: Level 2", screen);
        Assert.Equal(8900, GameManager.Instance.gold);

        Run("tap UpgradeBaseElement BtnBack", "wait 1", "tap HomeControl BtnUpgrade", "wait 1", "tap UpgradeManager BtnUpgradeSkill", "wait 1");
        screen = Run("tap SkillUpgradeElement@SkillTHUNDER Click", "tap PanelUpgradeSkill ButtonUpgrade", "screen");
        Assert.Equal(2, PlayerPrefs.GetInt("THUNDER"));
        Assert.Contains("panelUpgradeSkill/txtPrice: 2000", screen);
        Assert.Equal(7900, GameManager.Instance.gold);
    }

    /// <summary>
    /// Two FREEZE upgrades take it from 1 to 3 and spend 3000 (10500 to 7500), and the upgrade
    /// button is hidden. A third tap shows "Skill Level Max" and changes neither level nor gold.
    /// </summary>
    [Fact]
    public void SkillUpgrade_StopsAtLevelThree_WithSkillLevelMax()
    {
        ToHome();
        Run("tap HomeControl CheatGold", "tap HomeControl BtnUpgrade", "wait 1", "tap UpgradeManager BtnUpgradeSkill", "wait 1",
            "tap SkillUpgradeElement@SkillFREEZE Click", "tap PanelUpgradeSkill ButtonUpgrade", "tap PanelUpgradeSkill ButtonUpgrade");
        Assert.Equal(3, PlayerPrefs.GetInt("FREEZE"));
        Assert.False(UIManager.Instance.panelUpgradeSkill.btnUpgrade.activeSelf);
        Assert.Equal(7500, GameManager.Instance.gold);

        Run("tap PanelUpgradeSkill ButtonUpgrade");
        Assert.Equal("Skill Level Max", Quest());
        Assert.Equal(3, PlayerPrefs.GetInt("FREEZE"));
        Assert.Equal(7500, GameManager.Instance.gold);
    }

    /// <summary>
    /// After the KNIGHT upgrade, damage reads 22. Evolution saves EvolutionKNIGHT = 1, raises
    /// damage to 27 and HP to 343, and disables the evolution button.
    /// </summary>
    [Fact]
    public void Evolution_OfAnEvolvableType_IsSaved_AndShowsBoostedStats()
    {
        ToHome();
        Run("tap HomeControl CheatGold", "tap HomeControl BtnUpgrade", "wait 1", "tap UpgradeManager BtnUpgradeArmy", "wait 1",
            "tap ButtonArmyUpgrade@ButtonKNIGHT ButtonArmyUpgradeClick", "tap InforPanelControl ButtonUpgrade");
        InforPanelControl info = UIManager.Instance.panelUpgradeArmy.panelInfor;
        Assert.Equal("22", info.txtValueDamgeCurrent.text);

        Run("tap InforPanelControl ButtonEvolution");
        Assert.Equal(1, PlayerPrefs.GetInt("EvolutionKNIGHT"));
        Assert.Equal("27", info.txtValueDamgeCurrent.text);
        Assert.Equal("343", info.txtValueHpCurrent.text);
        Assert.False(info.btnEvolution.GetComponent<Button>().interactable);
    }

    /// <summary>
    /// With only 500 gold, the FIGHTER unlock, HUMAN evolution and skill upgrade each show
    /// ADS_OFFER and leave their saved values unchanged.
    /// </summary>
    [Fact]
    public void Upgrades_ShortOfGold_OfferTheWatchAdsDialog_AndChangeNothing()
    {
        ToHome();
        Run("tap HomeControl BtnUpgrade", "wait 1", "tap UpgradeManager BtnUpgradeArmy", "wait 1",
            "tap ButtonArmyUpgrade@ButtonFIGHTER ButtonArmyUpgradeClick", "tap InforPanelControl ButtonUpgrade");
        Assert.Equal(ADS_OFFER, Quest());
        Assert.Equal(0, PlayerPrefs.GetInt("Level_ArmyFIGHTER"));
        Run("tap PanelQuestShop Hide", "wait 1", "tap ButtonArmyUpgrade@ButtonHUMAN ButtonArmyUpgradeClick", "tap InforPanelControl ButtonEvolution");
        Assert.Equal(ADS_OFFER, Quest());
        Assert.Equal(0, PlayerPrefs.GetInt("EvolutionHUMAN"));

        Run("tap PanelQuestShop Hide", "wait 1", "tap UpgradeArmy BtnBack", "wait 1", "tap HomeControl BtnUpgrade", "wait 1",
            "tap UpgradeManager BtnUpgradeSkill", "wait 1", "tap PanelUpgradeSkill ButtonUpgrade");
        Assert.Equal(ADS_OFFER, Quest());
        Assert.Equal(1, PlayerPrefs.GetInt("FREEZE"));

        // The first castle upgrade costs exactly the remaining 500, so it succeeds (level 2, gold
        // 0). Only the second tap is refused with the offer.
        Run("tap PanelQuestShop Hide", "wait 1", "tap PanelUpgradeSkill ButtonBack", "wait 1", "tap HomeControl BtnUpgrade", "wait 1",
            "tap UpgradeManager BtnUpgradeBase", "wait 1", "tap UpgradeBaseElement ButtonUpgrade", "tap UpgradeBaseElement ButtonUpgrade");
        Assert.Equal(ADS_OFFER, Quest());
        Assert.Equal(2, PlayerPrefs.GetInt("Level_ArmyCASTLE"));
        Assert.Equal(0, GameManager.Instance.gold);
    }
    #endregion

    #region J8 achievements
    /// <summary>
    /// After one won level, kill count, play time, level and gold properties are saved, and one
    /// HUMAN upgrade sets property_Upgrade_Army to 2. Level1 and Upgrade1 become claimable while
    /// Level20 stays disabled. Claiming pays 200 + 300 and records claim_ keys; on reopening, both
    /// buttons are disabled and the home reward mark is off.
    /// </summary>
    [Fact]
    public void Achievements_PropertiesRiseInPlay_UnlockedOnesAreClaimedOnce_AndTheHomeMarkFollows()
    {
        ToHome();
        Assert.True(UIManager.Instance.panelHome.newReward.activeSelf);
        StartLevelOne();
        Run("tap ButtonArmy@ButtonArmy0 ButtonArmyClick", "wait 15", "tap CastleEnemyControl TakeDamage 100000 Physic", "wait 2",
            "tap WinPanel ButtonNext", "wait 1");
        Assert.True(PlayerPrefs.GetInt("property_NumberKill") > 0);
        Assert.True(PlayerPrefs.GetInt("property_PlayTimes") > 300);
        Assert.True(PlayerPrefs.GetInt("property_Level") >= 2);
        Assert.Equal(GameManager.Instance.gold, PlayerPrefs.GetInt("property_Gold"));
        Run("tap HomeControl BtnUpgrade", "wait 1", "tap UpgradeManager BtnUpgradeArmy", "wait 1",
            "tap ButtonArmyUpgrade@ButtonHUMAN ButtonArmyUpgradeClick", "tap InforPanelControl ButtonUpgrade", "tap UpgradeArmy BtnBack", "wait 1");
        Assert.Equal(2, PlayerPrefs.GetInt("property_Upgrade_Army"));

        int gold = GameManager.Instance.gold;
        string screen = Run("tap HomeControl BtnAchievement", "wait 1", "screen");
        Assert.DoesNotContain("AchievementLevel1/buttonClaim: (disabled)", screen);
        Assert.DoesNotContain("AchievementUpgrade1/buttonClaim: (disabled)", screen);
        Assert.Contains("AchievementLevel20/buttonClaim: (disabled)", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("achievement_Upgrade1"));

        Run("tap AchivementElement@AchievementLevel1 ButtonClaimClick", "tap AchivementElement@AchievementUpgrade1 ButtonClaimClick");
        Assert.Equal(gold + 200 + 300, GameManager.Instance.gold);
        Assert.Equal(1, PlayerPrefs.GetInt("claim_Upgrade1"));
        screen = Run("tap AchivementPanel ButtonBack", "wait 1", "tap HomeControl BtnAchievement", "wait 1", "screen");
        Assert.Contains("AchievementLevel1/buttonClaim: (disabled)", screen);
        Assert.Contains("AchievementUpgrade1/buttonClaim: (disabled)", screen);
        Assert.False(UIManager.Instance.panelHome.newReward.activeSelf);
    }

    /// <summary>
    /// Kill20Enemy is not returned at 19 kills, is returned once at 20, and not on the next check.
    /// Setting the count to 5 afterwards leaves the stored value at 20.
    /// </summary>
    [Fact]
    public void CheckAchievements_UnlocksOnlyWhenEveryConditionHolds_AndOnlyOnce()
    {
        Scene.Load();
        AchievementManager am = AchievementManager.Instance;
        am.SetValue(PropertyType.NumberKill, 19);
        Assert.DoesNotContain(am.CheckAchievements(), a => a.type == AchievementType.Kill20Enemy);
        am.AddValue(PropertyType.NumberKill, 1);
        Assert.Contains(am.CheckAchievements(), a => a.type == AchievementType.Kill20Enemy);
        Assert.DoesNotContain(am.CheckAchievements(), a => a.type == AchievementType.Kill20Enemy);
        am.SetValue(PropertyType.NumberKill, 5);
        Assert.Equal(20, PlayerPrefs.GetInt("property_NumberKill"));
    }
    #endregion

    #region J9 shop and ads
    /// <summary>
    /// PayNextPurchase makes the next store purchase succeed: Pack2 adds 10000 gold and logs a
    /// Firebase purchase for gem2. The rewarded video then adds 1000, giving 11500.
    /// </summary>
    [Fact]
    public void Shop_ShowsGold_APaidPackAddsItsGold_AndTheRewardedVideoAdds1000()
    {
        ToHome();
        Assert.Contains("panelShop/txtGold: 500", Run("tap HomeControl BtnShop", "wait 1", "screen"));
        UnityPurchasing.PayNextPurchase();
        Assert.Contains("panelShop/txtGold: 10500", Run("tap ShopIAPElement@Pack2 Click", "screen"));
        Assert.Contains("purchase product_id=gem2", FirebaseAnalytics.loggedEvents);

        Run("tap HomeControl VideoAds");
        Assert.Equal(11500, PlayerPrefs.GetInt("Gold"));
        Assert.Equal("RECIEVE 1000 coin", Quest());
    }

    /// <summary>
    /// Pack4 is tapped without PayNextPurchase, and gold stays at 500. A skipped or failed video
    /// shows the incomplete message and adds nothing.
    /// </summary>
    [Fact]
    public void UnpaidPurchase_AndSkippedOrFailedVideo_AddNoGold()
    {
        ToHome();
        Run("tap HomeControl BtnShop", "wait 1", "tap ShopIAPElement@Pack4 Click");
        Assert.Equal(500, GameManager.Instance.gold);

        foreach (ShowResult result in new[] { ShowResult.Skipped, ShowResult.Failed })
        {
            Advertisement.nextResult = result;
            Run("tap UnityAdsManager ShowRewardVideo");
            Assert.Equal("Watching video is not complete!", Quest());
            Assert.Equal(500, PlayerPrefs.GetInt("Gold"));
        }
    }
    #endregion

    #region J10 settings
    /// <summary>
    /// The first tap on each switch saves 1 and sets music to 1 and effects to 0.5; the second
    /// saves 0 and mutes both. The sliders then set each volume to the slider value directly.
    /// </summary>
    [Fact]
    public void Settings_SoundAndMusicSwitches_AreSaved_AndTheSlidersSetTheVolumes()
    {
        Scene.Load();
        Run("tap SettingControl ButtonSetting", "wait 1", "tap SettingControl OnMusicClick", "tap SettingControl OnSoundClick");
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
        Assert.Equal(1f, SoundManager.Instance.mMusicSource.volume);
        Assert.Equal(0.5f, SoundManager.Instance.mSfxSource.volume);
        Run("tap SettingControl OnMusicClick", "tap SettingControl OnSoundClick");
        Assert.Equal(0, PlayerPrefs.GetInt("music"));
        Assert.Equal(0f, SoundManager.Instance.mMusicSource.volume);
        Assert.Equal(0f, SoundManager.Instance.mSfxSource.volume);

        Run("tap Slider@slideMusic set_value 0.3", "tap Slider@slideSound set_value 0.2");
        Assert.Equal(0.3f, SoundManager.Instance.mMusicSource.volume);
        Assert.Equal(0.2f, SoundManager.Instance.mSfxSource.volume);
    }
    #endregion

    #region J11 rate us
    /// <summary>
    /// The check is run one time fewer than NumberOfLevelPlayedToShowRateUs without showing the
    /// panel; winning level 1 then brings it up. Yes opens a market URL, pays 10000, hides the
    /// panel, and five later checks never show it again.
    /// </summary>
    [Fact]
    public void RateUs_PromptsAfterTheLevelsPlayed_YesPays10000_OpensTheStore_AndNeverAsksAgain()
    {
        ToHome();
        RateUsManager rate = GameManager.Instance.rateManager;
        for (int i = 1; i < rate.NumberOfLevelPlayedToShowRateUs; i++)
        {
            Run("tap RateUsManager CheckIfPromptRateDialogue");
            Assert.False(UIManager.Instance.panelRAteUs.gameObject.activeSelf);
        }
        StartLevelOne();
        Run("tap CastleEnemyControl TakeDamage 100000 Physic");
        Assert.Contains("panelRAteUs", Run("screen"));

        int gold = GameManager.Instance.gold;
        Run("press btnYes");
        Assert.StartsWith("market://details?id=", Application.lastOpenedURL);
        Assert.Equal(gold + 10000, PlayerPrefs.GetInt("Gold"));
        Assert.Equal("Receive 10000 gold", Quest());
        Assert.False(UIManager.Instance.panelRAteUs.gameObject.activeSelf);
        for (int i = 0; i < 5; i++)
        {
            Run("tap RateUsManager CheckIfPromptRateDialogue");
        }
        Assert.False(UIManager.Instance.panelRAteUs.gameObject.activeSelf);
    }

    /// <summary>
    /// A stored count of 2 is enough to show the prompt. Later hides it and resets the count to 0;
    /// Never hides it, stores -10 and pays no gold.
    /// </summary>
    [Fact]
    public void RateUs_LaterResetsTheCount_AndNeverHidesThePrompt()
    {
        Scene.Load();
        PlayerPrefs.SetInt("NUMOFLEVELPLAYED", 2);
        Run("tap RateUsManager CheckIfPromptRateDialogue");
        Assert.True(UIManager.Instance.panelRAteUs.gameObject.activeSelf);
        Run("press btnLater");
        Assert.False(UIManager.Instance.panelRAteUs.gameObject.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("NUMOFLEVELPLAYED"));

        PlayerPrefs.SetInt("NUMOFLEVELPLAYED", 2);
        Run("tap RateUsManager CheckIfPromptRateDialogue", "press btnNever");
        Assert.False(UIManager.Instance.panelRAteUs.gameObject.activeSelf);
        Assert.Equal(-10, PlayerPrefs.GetInt("NUMOFLEVELPLAYED"));
        Assert.Equal(0, GameManager.Instance.gold);
    }
    #endregion

    #region J12 analytics
    /// <summary>
    /// Level index 0 is lost and then won, and HUMAN is upgraded to level 2. Both Unity Analytics
    /// and Firebase receive the level and army values, and the recorded win time is between 2 and 4
    /// s.
    /// </summary>
    [Fact]
    public void WinLoseAndUpgrade_ReachBothAnalytics_WithTheirValues()
    {
        ToHome();
        StartLevelOne();
        Run("tap CastleControl TakeDamage 100000 Physic", "tap GameOverPanel@panelGameOver ButtonMainMenu", "wait 1");
        StartLevelOne();
        Run("tap CastleEnemyControl TakeDamage 100000 Physic", "wait 1", "tap WinPanel ButtonNext", "wait 1",
            "tap HomeControl BtnUpgrade", "wait 1", "tap UpgradeManager BtnUpgradeArmy", "wait 1",
            "tap ButtonArmyUpgrade@ButtonHUMAN ButtonArmyUpgradeClick", "tap InforPanelControl ButtonUpgrade");

        Analytics.RecordedEvent lose = Analytics.recordedEvents.Last(e => e.name == "GameOver");
        Analytics.RecordedEvent win = Analytics.recordedEvents.Last(e => e.name == "Win");
        Analytics.RecordedEvent upgrade = Analytics.recordedEvents.Last(e => e.name == "Upgrade");
        Assert.Equal(0, lose.data["level"]);
        Assert.Equal(0, win.data["level"]);
        Assert.InRange((float)win.data["time"], 2f, 4f);
        Assert.Equal("HUMAN", upgrade.data["Army"]);
        Assert.Equal(2, upgrade.data["level"]);
        Assert.Contains("level_fail level=0", FirebaseAnalytics.loggedEvents);
        Assert.Contains("level_complete level=0", FirebaseAnalytics.loggedEvents);
        Assert.Contains("upgrade_army army=HUMAN level=2", FirebaseAnalytics.loggedEvents);
        Assert.Contains("click_button button=Upgrade", FirebaseAnalytics.loggedEvents);
    }
    #endregion

    #region J13 data tools
    /// <summary>
    /// PrintJsonFile writes Army.txt, Enemy.txt and data.txt under persistentDataPath. Army.txt
    /// must read back through JsonUtility to identical JSON, Enemy.txt must equal the serialized
    /// enemy table, and data.txt holds "{}".
    /// </summary>
    [Fact]
    public void WriteDataArmy_WritesTheTablesAsJson_ThatReadBack_AndClearDataWipesProgress()
    {
        ToHome();
        Run("tap GameManager PrintJsonFile");
        GameManager gm = GameManager.Instance;
        DataUnit army = new DataUnit();
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(Application.persistentDataPath, "Army.txt")), army);
        Assert.Equal(JsonUtility.ToJson(gm.dataArmy), JsonUtility.ToJson(army));
        Assert.Equal(gm.dataArmy.lstArmy.Count, army.lstArmy.Count);
        Assert.Equal(JsonUtility.ToJson(gm.dataEnemy), File.ReadAllText(Path.Combine(Application.persistentDataPath, "Enemy.txt")));
        Assert.Equal("{}", File.ReadAllText(Path.Combine(Application.persistentDataPath, "data.txt")));

        Assert.Equal(1, PlayerPrefs.GetInt("Login_First"));
        // ClearData removes saved progress: the first-login flag, gold and achievement keys are no
        // longer present.
        Run("tap AchievementManager ClearData");
        Assert.False(PlayerPrefs.HasKey("Login_First"));
        Assert.False(PlayerPrefs.HasKey("Gold"));
        Assert.False(PlayerPrefs.HasKey("achievement_Level1"));
    }
    #endregion
}
