/*
 * Draws one level node on the world map and opens that level's info panel when tapped. The saved
 * "Level" value is the highest level the player can open, so each node is unlocked, current or
 * locked by comparing its own number with that value. The star count comes from the key "Level"
 * plus the zero-based index. The mouse handlers let a press count as a tap only when the pointer
 * stays on the node.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonLevel : MonoBehaviour
{
    #region Propertise

    public GameObject currentLevel;
    public GameObject[] arrayStar;
    public SpriteRenderer image;
    public Animator animator;
    /// <summary>
    /// One-based level number; the zero-based index used elsewhere is level - 1.
    /// </summary>
    public int level;
    #endregion

    #region Variable
    bool mLock;

    bool mIsPointerExit;
    #endregion

    #region Immediatelly Function

    private void Start()
    {
        // Runs on Start and on every enable, so progress saved while the map was hidden shows up
        // when it is shown again.
        Init( level );
    }

    private void OnEnable()
    {
        Init( level );
    }
    #endregion

    #region Init
    public void Init( int level )
    {
        if( level <= PlayerPrefs.GetInt( "Level" ) )
        {
            mLock = false;
            animator.Play( "MapAnim" );
        }
        else
        {
            mLock = true;
            animator.Play( "MapLockAnim" );
        }

        // Stars are stored per zero-based level index. For example, node 3 reads "Level2", and a
        // stored 2 turns on the first two star objects.
        int i = PlayerPrefs.GetInt( "Level" + ( level - 1 ) );

        for( int j = 0; j < arrayStar.Length; j++ )
        {
            if( j < i )
            {
                arrayStar[j].SetActive( true );
            }
            else
            {
                arrayStar[j].SetActive( false );
            }
        }

        // Only the node equal to the saved level is marked current, and its animation replaces the
        // unlocked one played above.
        if( PlayerPrefs.GetInt( "Level" ) == level )
        {
            currentLevel.SetActive( true );
            animator.Play( "CurrentMap" );
        }
        else
        {
            currentLevel.SetActive( false );
        }

        // Each node gets its own random playback speed between 0.5 and 2.
        animator.speed = Random.Range( 0.5f, 2f );
    }
    #endregion
    #region Action
    public void Click()
    {
        // isSelectLevel is set while another panel is open, so map taps are ignored then.
        if( !mLock && !GameManager.Instance.isSelectLevel )
        {
            // Stores the zero-based index. For example, node 3 stores 2, and the info panel shows
            // it as "LEVEL 3".
            GameManager.Instance.level = level - 1;
            UIManager.Instance.SetActivePanelSelectLevel();
            UIManager.Instance.panelSelectLevel.Init( GameManager.Instance.level );
        }
    }
    #endregion
    #region MouseEvent
    private void OnMouseDown()
    {
        mIsPointerExit = false;
    }
    private void OnMouseUp()
    {
        // Unity calls OnMouseUp even when the release happens off the collider, so a press that
        // was dragged away from the node does not count as a click.
        if( mIsPointerExit )
        {
            return;
        }
        Click();
    }

    private void OnMouseExit()
    {
        mIsPointerExit = true;
    }
    #endregion
}
