/*
 * Switches between the game's screens: each SetActivePanel method plays a click, often changes
 * music, hides every panel through HideAllPanel and then opens its own panel, while other members
 * start the battle text and refresh gold labels. It is reached through a static Instance set in
 * Awake, and several methods also toggle GameManager objects such as the castles and the world
 * map.
 */
using UnityEngine;
using UnityEngine.UI;

public enum PanelEnum
{
    PANEL_SELECT_LEVEL,
    PANEL_HOME
}

public class UIManager : MonoBehaviour
{
    private static UIManager _instance;

    public static UIManager Instance
    {
        get
        {
            return _instance;
        }
    }

    public PanelRateUs panelRAteUs;
    public MainGameControl panelMainGame;
    public UpgradeArmy panelUpgradeArmy;
    public HomeControl panelHome;
    public LevelSetectControl panelSelectLevel;
    public ArmySelectControl panelSelectArmy;
    public ShopControl panelShop;
    public AchivementPanel panelAchievement;
    public UpgradeManager panelUpgrade;
    public UpgradeBaseElement panelUpgradeBase;
    public PanelUpgradeSkill panelUpgradeSkill;
    public Text txtFps;
    public Animator animatorStartText;
    public PanelQuestShop panelQuest;
    public Text txtStart;

    private float mTime;

    // Use this for initialization
    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Each of the ten panels is hidden, so opening one screen closes whatever was open; the
    /// rate-us panel is not in this list.
    /// </summary>
    public void HideAllPanel()
    {
        panelUpgrade.Hide();
        panelHome.Hide();
        panelMainGame.Hide();
        panelUpgradeArmy.Hide();
        panelSelectLevel.Hide();
        panelSelectArmy.Hide();
        panelAchievement.Hide();
        panelShop.Hide();
        panelUpgradeBase.Hide();
        panelUpgradeSkill.Hide();
    }

    public void SetActivePanelHome()
    {
        // The game state is set and the castles turned off before the panels change, and
        // achievements are reloaded with the current count before the home panel checks its
        // unlocks and shows.
        GameManager.Instance.gameState = GameState.MainMenu;
        GameManager.Instance.castle.gameObject.SetActive(false);
        GameManager.Instance.castleEnemy.gameObject.SetActive(false);
        HideAllPanel();

        SoundManager.Instance.PlaySfx(SoundType.Click);
        SoundManager.Instance.StopMusic();
        SoundManager.Instance.PlayMusic(SoundType.MusicMainMenu);
        GameManager.Instance.worldMap.gameObject.SetActive(true);
        panelAchievement.ReloadPanel(AchievementManager.Instance.listAchievements.Count);
        panelHome.CheckUnlockAchievement();
        panelHome.Show();
    }

    public void SetActivePanelMainGame()
    {
        GameManager.Instance.worldMap.gameObject.SetActive(false);
        HideAllPanel();
        panelHome.gameObject.SetActive(false);
        SoundManager.Instance.PlaySfx(SoundType.Click);
        SoundManager.Instance.StopMusic();
        // Random.Range with integers excludes the upper bound, so it yields 0 or 1 and each
        // background track is picked about half the time.
        if (Random.Range(0, 2) > 0)
            SoundManager.Instance.PlayMusic(SoundType.MusicBackground1);
        else
            SoundManager.Instance.PlayMusic(SoundType.MusicBackground2);
        panelMainGame.Show();
    }

    public void SetActivePanelUpgradeArmy()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        HideAllPanel();
        panelUpgradeArmy.Show();
    }

    public void SetActivePanelUpgrade()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);

        SoundManager.Instance.StopMusic();
        SoundManager.Instance.PlayMusic(SoundType.MusicUpgrade);
        HideAllPanel();
        panelUpgrade.Show();

    }

    public void SetActivePanelSelectLevel()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        SoundManager.Instance.StopMusic();
        SoundManager.Instance.PlayMusic(SoundType.MusicMainMenu);
        HideAllPanel();
        // This panel is activated directly rather than through a Show call.
        panelSelectLevel.gameObject.SetActive(true);
    }

    public void SetActivePanelSelectArmy()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        SoundManager.Instance.StopMusic();
        SoundManager.Instance.PlayMusic(SoundType.MusicMainMenu);
        HideAllPanel();
        panelSelectArmy.Show();
    }

    public void SetActivePanelShop()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        GameManager.Instance.worldMap.gameObject.SetActive(false);
        HideAllPanel();
        // The shop is opened by Init alone, after the world map is hidden.
        panelShop.Init();
    }

    public void SetActivePanelAchivement()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        HideAllPanel();
        panelAchievement.Show();

    }

    public void SetActivePanelUpgradeBase()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        HideAllPanel();
        // The base panel is initialized before it shows, while the skill panel below shows before
        // its Init runs.
        panelUpgradeBase.Init();
        panelUpgradeBase.Show();
    }

    public void SetActivePanelUpgradeSkill()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);

        HideAllPanel();
        panelUpgradeSkill.Show();
        panelUpgradeSkill.Init();
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void Play()
    {
        txtStart.text = "START BATTLE !!!";
        // The Animator is fetched from txtStart on every call, replacing whatever was assigned in
        // the field.
        animatorStartText = txtStart.GetComponent<Animator>();
        animatorStartText.Play("StartBattle");
        txtStart.gameObject.SetActive(true);
    }

    public void UpdateCoinText()
    {
        // Copies the same gold value into the label of each of seven panels; a panel left out of
        // this list keeps showing an old amount.
        panelShop.txtGold.text = GameManager.Instance.gold.ToString();
        panelSelectArmy.textCoin.text = GameManager.Instance.gold.ToString();
        panelUpgradeArmy.txtGold.text = GameManager.Instance.gold.ToString();
        panelUpgradeBase.txtGoldValue.text = GameManager.Instance.gold.ToString();
        panelAchievement.txtCoin.text = GameManager.Instance.gold.ToString();
        panelUpgrade.txtGoldValue.text = GameManager.Instance.gold.ToString();
        panelUpgradeSkill.txtGold.text = GameManager.Instance.gold.ToString();
    }
}
