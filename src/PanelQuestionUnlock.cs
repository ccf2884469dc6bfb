/*
 * Asks whether to buy a locked army slot for its shown price and passes the answer back to the
 * slot that asked. Init records the slot and opens the panel; Yes hides it and calls the slot's
 * UnLock, which charges the gold or offers an ad. Showing and hiding follow the same pattern as
 * the other panels: isShowing changes only in the animation callbacks, and isSelectLevel is held
 * while the panel is up.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PanelQuestionUnlock : MonoBehaviour
{
    #region Public Variable
    public Text txtValuePrice;
    public bool isShowing;
    #endregion

    #region Private Variable
    private PanelAnim mPanelAnim;
    private UIObjectMove mUIMove;
    private ButtonArmyIsSelected control;
    #endregion


    /// <summary>
    /// The panel is shown before control is stored, which is fine because ButtonYes can only run
    /// after the panel is visible.
    /// </summary>
    public void Init( int value, ButtonArmyIsSelected control )
    {
        txtValuePrice.text = value + "";
        Show();
        this.control = control;

    }
    #region Button FUnction
    public void ButtonYes()
    {
        Hide();
        // UnLock checks the gold itself, so Yes with too little gold opens the ad offer instead of
        // unlocking.
        control.UnLock();
    }

    public void BtnNo()
    {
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
        // Blocks map taps from the moment the question appears until the fade-out callback clears
        // it.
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
        // Fades the panel and each direct child; every child PanelAnim gets the callback.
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
                // Each child PanelAnim gets the callback, so the first one to finish turns the
                // panel off and clears isSelectLevel.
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
