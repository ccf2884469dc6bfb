/*
 * Runs the game-over panel: showing and hiding it with animations, and the replay, main menu, rate
 * and resume buttons. Show and Hide are guarded by isShowing, which changes only in the animation
 * callbacks. So a Hide during the fade-in, or a Show during the fade-out, is ignored. The panel
 * sets GameManager's isSelectLevel when shown and clears it when the fade-out ends, which blocks
 * map taps in the meantime.
 */
using UnityEngine;
using DG.Tweening;

public class GameOverPanel : MonoBehaviour
{
    #region Public Variable
    public bool isShowing;
    #endregion

    #region Private Variable
    private PanelAnim mPanelAnim;
    private UIObjectMove mUIMove;
    #endregion
    #region Button Function
    public void ButtonReplay()
    {
        // Reopens the info panel for the level that was just played, using the stored zero-based
        // index.
        UIManager.Instance.SetActivePanelSelectLevel();
        UIManager.Instance.panelSelectLevel.Init( GameManager.Instance.level );
        Hide();
    }

    public void ButtonMainMenu()
    {
        UIManager.Instance.SetActivePanelHome();
        // Clears the chosen army before going back home.
        GameManager.Instance.ResetAllArmy();
        Hide();
    }

    public void ButtonRate()
    {
        GameManager.Instance.rateManager.OnClickedYes();
    }

    /// <summary>
    /// Resume turns the control panel back on, sets the state to Playing and restarts the battle
    /// music.
    /// </summary>
    public void ButtonResum()
    {
        UIManager.Instance.panelMainGame.panelControl.gameObject.SetActive( true );
        GameManager.Instance.gameState = GameState.Playing;
        SoundManager.Instance.PlayMusic( SoundType.MusicBackground2,true );
        Hide();
    }
    #endregion
    #region Action
    public void Show()
    {
        if( isShowing )
        {
            return;
        }
        // Set before the animation, so map taps are blocked at once.
        GameManager.Instance.isSelectLevel = true;
        this.gameObject.SetActive( true );
        FadeIn();
    }
    public void Hide()
    {
        if( !isShowing )
        {
            return;
        }
        FadeOut();
    }
    #endregion
    #region Animation
    public void FadeIn()
    {
        // Fades the panel itself and then each direct child, using any PanelAnim or UIObjectMove
        // each one has.
        mUIMove = gameObject.GetComponent<UIObjectMove>();
        if( mUIMove != null )
        {
            mUIMove.FadeIn( false );
        }
        for( int i = 0; i < transform.childCount; i++ )
        {
            mPanelAnim = transform.GetChild( i ).GetComponent<PanelAnim>();
            if( mPanelAnim != null )
            {
                // Every child with a PanelAnim gets the callback, so isShowing turns true when the
                // first one reports.
                mPanelAnim.FadeIn( CallBackFadeIn );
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
        mUIMove = gameObject.GetComponent<UIObjectMove>();
        if( mUIMove != null )
        {
            mUIMove.FadeOut( false );
        }
        for( int i = 0; i < transform.childCount; i++ )
        {
            mPanelAnim = transform.GetChild( i ).GetComponent<PanelAnim>();
            if( mPanelAnim != null )
            {
                // The panel is turned off and isSelectLevel cleared by the first PanelAnim child
                // that finishes fading out.
                mPanelAnim.FadeOut( CallBackFadeOut );
            }
            mUIMove = transform.GetChild( i ).GetComponent<UIObjectMove>();
            if( mUIMove != null )
            {
                mUIMove.FadeOut( false );
            }
        }
    }
    #endregion
    #region CallBack
    private void CallBackFadeOut()
    {
        isShowing = false;
        GameManager.Instance.isSelectLevel = false;
        this.gameObject.SetActive( false );
    }

    private void CallBackFadeIn()
    {
        isShowing = true;
    }
    #endregion
}
