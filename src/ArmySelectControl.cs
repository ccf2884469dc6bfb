/*
 * Drives the army-selection panel shown before a battle: Init reveals the army buttons whose saved
 * level is nonzero and readies the selected-army slots, and ButtonStart hands those slots to the
 * main game once at least one is filled. Show and Hide run fade animations on the children, and
 * the visible state (isShowing, GameManager.isSelectLevel, the active flag) is only settled in the
 * fade callbacks, so it lags behind the calls.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ArmySelectControl : MonoBehaviour
{
    public PanelQuestionUnlock panelQuestionUnlock;
    public Text textCoin;
    public Sprite spriteButtonSelectDefault;
    public ButtonArmySelect[] arrayButtonArmySelect;
    public ButtonArmyIsSelected[] arrayButtonArmyIsSelected;

    /// <summary>
    /// Set by Init, but ButtonStart starts the battle from GameManager.Instance.level rather than
    /// from this field.
    /// </summary>
    public int level;

    private PanelAnim mPanelAnim;
    private UIObjectMove mUIMove;

    public bool isShowing;

    public void Init(int level)
    {
        Show();
        // Each button's parent object is toggled, so the whole entry hides; a button of type NULL
        // is always hidden, and any other type shows only when PlayerPrefs holds a nonzero value
        // under Level_Army plus the type name.
        for (int i = 0; i < arrayButtonArmySelect.Length; i++)
        {
            if (arrayButtonArmySelect[i].type != TYPE_ARMY.NULL)
            {
                if (PlayerPrefs.GetInt("Level_Army" + arrayButtonArmySelect[i].type.ToString()) != 0)
                {
                    arrayButtonArmySelect[i].transform.parent.gameObject.SetActive(true);
                }
                else
                {
                    arrayButtonArmySelect[i].transform.parent.gameObject.SetActive(false);
                }
            }
            else
            {
                arrayButtonArmySelect[i].transform.parent.gameObject.SetActive(false);
            }
        }

        // Slots below GameManager.Instance.slotArmyInGame get Init(false) and the rest get
        // Init(true); with slotArmyInGame 2 and four slots, slots 0 and 1 get false and slots 2
        // and 3 get true.
        for (int i = 0; i < arrayButtonArmyIsSelected.Length; i++)
        {
            if (i < GameManager.Instance.slotArmyInGame)
            {
                arrayButtonArmyIsSelected[i].Init(false);
            }
            else
                arrayButtonArmyIsSelected[i].Init(true);
        }
        this.level = level;
        textCoin.text = GameManager.Instance.gold + "";
    }

    public void ButtonStart()
    {
        if (!CheckChoseArmy())
        {
            UIManager.Instance.panelQuest.Init("Please select army", false);
            return;
        }
        // The main-game panel receives the slot array before GameManager resets armies and starts
        // play, and UIManager.Play then shows the start-battle text.
        UIManager.Instance.SetActivePanelMainGame();
        UIManager.Instance.panelMainGame.Init(arrayButtonArmyIsSelected);
        GameManager.Instance.Init(GameManager.Instance.level);
        GameManager.Instance.ResetAllArmy();
        GameManager.Instance.Play();
        UIManager.Instance.Play();
    }

    private bool CheckChoseArmy()
    {
        bool check = false;
        // Only the first slotArmyInGame slots are checked, so that count must not exceed the slot
        // array length; one non-NULL slot is enough to return true.
        for (int i = 0; i < GameManager.Instance.slotArmyInGame; i++)
        {
            if (arrayButtonArmyIsSelected[i].type != TYPE_ARMY.NULL)
            {
                check = true;
            }
        }
        return check;
    }

    public void ButtonBack()
    {
        UIManager.Instance.SetActivePanelHome();
    }

    public void Show()
    {
        if (isShowing)
        {
            return;
        }
        GameManager.Instance.isSelectLevel = true;
        this.gameObject.SetActive(true);
        FadeIn();
    }

    public void Hide()
    {
        if (!isShowing)
        {
            return;
        }
        // If no child carries a PanelAnim, CallBackFadeOut never runs and the panel stays active
        // with isShowing still true.
        FadeOut();
    }

    public void FadeIn()
    {
        for (int i = 0; i < this.transform.childCount; i++)
        {
            // The callback goes to every child with a PanelAnim, so CallBackFadeIn runs once per
            // such child; mPanelAnim and mUIMove are only scratch references for this loop.
            mPanelAnim = this.transform.GetChild(i).GetComponent<PanelAnim>();
            if (mPanelAnim != null)
            {
                mPanelAnim.FadeIn(CallBackFadeIn);
            }
            mUIMove = this.transform.GetChild(i).GetComponent<UIObjectMove>();
            if (mUIMove != null)
            {
                mUIMove.FadeIn(false, null);
            }
        }
    }

    public void FadeOut()
    {
        for (int i = 0; i < this.transform.childCount; i++)
        {
            mPanelAnim = this.transform.GetChild(i).GetComponent<PanelAnim>();
            if (mPanelAnim != null)
            {
                mPanelAnim.FadeOut(CallBackFadeOut);
            }
            mUIMove = this.transform.GetChild(i).GetComponent<UIObjectMove>();
            if (mUIMove != null)
            {
                mUIMove.FadeOut(false, null);
            }
        }
    }

    private void CallBackFadeOut()
    {
        GameManager.Instance.isSelectLevel = false;
        isShowing = false;
        this.gameObject.SetActive(false);
    }

    private void CallBackFadeIn()
    {
        isShowing = true;
        GameManager.Instance.isSelectLevel = true;
    }
}
