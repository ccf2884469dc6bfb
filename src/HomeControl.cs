/*
 * Controls the home screen: showing and hiding it, the main menu buttons, the new-reward badge and
 * a few cheat and ad buttons. Show and Hide set mIsShowing at once, without waiting for the child
 * animations. They also swap the two toggle button sprites between their two states. TouchToStart
 * leaves the title menu for the home screen and starts GameManager, while BtnMainMenu goes back
 * the other way.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeControl : MonoBehaviour
{
    #region Propertise

    public GameObject panelMainMenu;
    public SettingControl panelSetting;
    public GameObject newReward;
    public Image btnOn;
    public Image btnOff;
    public Sprite[] arrSpriteBtnOff;
    public Sprite[] arrSpriteBtnOn;
    #endregion
    #region Private Variable        

    UIObjectMove mUIMove;
    PanelAnim mPanelAnim;
    float mTime;
    /// <summary>
    /// Set at once by Show and Hide, so a second call is ignored while the first animation is still
    /// running.
    /// </summary>
    bool mIsShowing;
    #endregion

    #region Immediatelly function   

    private void Start()
    {
        mIsShowing = false;
        // The main menu music plays on loop from the first frame.
        SoundManager.Instance.PlayMusic( SoundType.MusicMainMenu,true );
    }

    #endregion
    #region Animation Function
    public void Show()
    {
        if( mIsShowing )
        {
            return;
        }
        this.gameObject.SetActive( true );
        // When shown, btnOff uses sprite 0 and btnOn uses sprite 1; Hide swaps both.
        btnOff.sprite = arrSpriteBtnOff[0];
        btnOn.sprite = arrSpriteBtnOn[1];
        FadeIn();
        mIsShowing = true;
    }
    public void Hide()
    {
        if( !mIsShowing )
        {
            return;
        }
        btnOff.sprite = arrSpriteBtnOff[1];
        btnOn.sprite = arrSpriteBtnOn[0];
        mIsShowing = false;
        FadeOut();
    }

    public void FadeIn()
    {
        for( int i = 0; i < transform.childCount; i++ )
        {
            mPanelAnim = transform.GetChild( i ).GetComponent<PanelAnim>();
            if( mPanelAnim != null )
            {
                mPanelAnim.FadeIn( FadeInCallBack );
            }
            mUIMove = transform.GetChild( i ).GetComponent<UIObjectMove>();
            if( mUIMove != null )
            {
                mUIMove.FadeIn( false );
            }
        }
    }

    public void FadeOut()
    {
        for( int i = 0; i < transform.childCount; i++ )
        {
            mPanelAnim = transform.GetChild( i ).GetComponent<PanelAnim>();
            if( mPanelAnim != null )
            {
                // No callback is passed, so the fade-out does not turn this object off.
                mPanelAnim.FadeOut();
            }
            mUIMove = transform.GetChild( i ).GetComponent<UIObjectMove>();
            if( mUIMove != null )
            {
                mUIMove.FadeOut( false );
            }
        }
    }
    #endregion
    #region Button Function

    public void BtnUpgrade()
    {
        UIManager.Instance.SetActivePanelUpgrade();
        SingletonTemplate<FBAnalytics>.Instance.OnClickButton( "Upgrade" );
    }

    public void BtnShop()
    {
        SingletonTemplate<FBAnalytics>.Instance.OnClickButton( "Shop" );
        UIManager.Instance.SetActivePanelShop();
    }

    public void BtnAchievement()
    {
        SingletonTemplate<FBAnalytics>.Instance.OnClickButton( "Achievement" );
        UIManager.Instance.SetActivePanelAchivement();
        // The achievement panel is rebuilt with the current achievement count each time it opens.
        UIManager.Instance.panelAchievement.ReloadPanel( AchievementManager.Instance.listAchievements.Count );
    }

    public void BtnMainMenu()
    {
        SingletonTemplate<FBAnalytics>.Instance.OnClickButton( "MainMenu" );
        Hide();
        panelMainMenu.SetActive( true );
        GameManager.Instance.worldMap.gameObject.SetActive( false );
    }

    /// <summary>
    /// Order matters: the title menu is hidden, the home screen and world map are shown, and then
    /// GameManager.Init runs.
    /// </summary>
    public void TouchToStart()
    {
        panelMainMenu.SetActive( false );
        UIManager.Instance.SetActivePanelHome();
        GameManager.Instance.worldMap.gameObject.SetActive( true );
        GameManager.Instance.Init();
    }

    public void CheckUnlockAchievement()
    {
        // Loads each achievement's saved state and stops at the first unlocked but unclaimed one
        // to show the badge. If none is found, or the list is empty, the badge is hidden.
        for( int i = 0; i < AchievementManager.Instance.listAchievements.Count; i++ )
        {
            Achievement m = AchievementManager.Instance.listAchievements[i];
            m.LoadValue();
            if( m.claimed == false && m.unclocked == true )
            {
                newReward.SetActive( true );
                return;
            }
        }
        newReward.SetActive( false );

    }

    public void CheatGold()
    {
        GameManager.Instance.AddGold( 10000 );
    }

    public void CheatLevel()
    {
        // Raises the highest open level by one; with no saved value, the key reads 0 and becomes
        // 1.
        PlayerPrefs.SetInt( "Level", PlayerPrefs.GetInt( "Level" ) + 1 );
    }

    public void VideoAds()
    {
        UnityAdsManager.Instance.ShowRewardVideo();
        SingletonTemplate<FBAnalytics>.Instance.WatchVideoAds( "Home" );
    }
    #endregion
    #region Other
    private void DeActive()
    {
        this.gameObject.SetActive( false );
    }

    #endregion
    #region CallBack

    /// <summary>
    /// Passed to each child PanelAnim on fade-in; it does nothing.
    /// </summary>
    private void FadeInCallBack()
    {

    }
    #endregion
}
