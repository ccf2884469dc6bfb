/*
 * Fills and animates the level info panel shown after a map node is tapped. It displays the level
 * name, the coin reward, one enemy card per army in the level and the saved star count. ButtonPlay
 * moves on to army selection for GameManager's current level. The Show and Hide guards depend on
 * isShowing, which changes only in the animation callbacks. During fade-in every child PanelAnim
 * gets the callback, while during fade-out only the first one does.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSetectControl : MonoBehaviour
{
    #region Propertise
    public GameObject panelInforLevel;
    public GameObject[] arrayStar;
    public Text txtLevel;
    public EnemyCard[] arrayEnemyCard;
    public Text txtCoinReward;
    public bool isShowing;
    #endregion

    #region Variable
    int mNumberEnemy;

    PanelAnim mPanelAnim;
    UIObjectMove mUIMove;
    bool isCallBack;
    #endregion

    #region Init
    /// <summary>
    /// level is zero-based: level 0 shows "LEVEL 1" and reads its stars from "Level0". armyList and
    /// armyLevel must both fit within arrayEnemyCard.
    /// </summary>
    public void Init( int level )
    {
        // Show does not activate the object, so the next line does that once the fade-in has
        // started.
        Show();

        this.gameObject.SetActive( true );
        panelInforLevel.SetActive( true );
        txtLevel.text = "LEVEL " + ( level + 1 ) + "";
        txtCoinReward.text = GameManager.Instance.arrayLevelGame[level].coin + "";
        mNumberEnemy = GameManager.Instance.arrayLevelGame[level].armyList.Length;
        // Each enemy type picks its icon by its enum value, and each card shows the matching
        // armyLevel entry.
        for( int i = 0; i < mNumberEnemy; i++ )
        {
            TYPE_ARMY type = GameManager.Instance.arrayLevelGame[level].armyList[i];
            arrayEnemyCard[i].Init( GameManager.Instance.arraySpritePerLevelEnemy[(int)type].icon, GameManager.Instance.arrayLevelGame[level].armyLevel[i] );
            arrayEnemyCard[i].avatar.gameObject.SetActive( true );
        }
        // Hides the cards left over when the level has fewer enemies than there are cards.
        for( int i = mNumberEnemy; i < arrayEnemyCard.Length; i++ )
        {
            arrayEnemyCard[i].avatar.gameObject.SetActive( false );
        }

        int j = PlayerPrefs.GetInt( "Level" + level );
        // For example, a stored 2 turns on stars 0 and 1 and turns off the rest.
        for( int i = 0; i < arrayStar.Length; i++ )
        {
            if( i < j )
            {
                arrayStar[i].SetActive( true );
            }
            else
            {
                arrayStar[i].SetActive( false );
            }
        }
    }
    #endregion
    #region Button Function
    public void ButtonPlay()
    {
        // The army panel is filled for the current level before it is made active.
        UIManager.Instance.panelSelectArmy.Init( GameManager.Instance.level );
        UIManager.Instance.SetActivePanelSelectArmy();
    }

    public void UnActivePanelInforLevel()
    {
        UIManager.Instance.SetActivePanelHome();
    }
    #endregion
    #region Animation
    public void Show()
    {
        if( isShowing )
        {
            return;
        }
        // Blocks map taps right away, before the fade-in finishes.
        GameManager.Instance.isSelectLevel = true;

        FadeIn();
    }

    public void Hide()
    {
        if( !isShowing )
        {
            return;
        }
        Debug.Log( "CAll Hide" );
        FadeOut();
    }

    public void FadeIn()
    {
        // isCallBack stays false throughout this loop, so every child PanelAnim gets
        // CallBackFadeIn.
        isCallBack = false;
        for( int i = 0; i < transform.childCount; i++ )
        {
            mPanelAnim = transform.GetChild( i ).GetComponent<PanelAnim>();
            if( mPanelAnim != null && !isCallBack )
            {
                isCallBack = false;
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
        isCallBack = false;

        for( int i = 0; i < transform.childCount; i++ )
        {
            mPanelAnim = transform.GetChild( i ).GetComponent<PanelAnim>();
            // Only the first child with a PanelAnim gets CallBackFadeOut, so the panel turns off
            // once, when that child finishes.
            if( mPanelAnim != null && !isCallBack )
            {
                isCallBack = true;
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
        this.gameObject.SetActive( false );
        Debug.Log( "Set Active false" );
        GameManager.Instance.isSelectLevel = false;
        isShowing = false;
        Debug.Log( "Set showing false" );
    }

    private void CallBackFadeIn()
    {
        isShowing = true;
        Debug.Log( "Set showing true" );
    }
    #endregion
}
