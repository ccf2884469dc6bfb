/*
 * Shows one row per achievement plus the player's gold, and fades the panel in and out. Init
 * builds a row from the prefab for each of the first numberAchievement entries of
 * AchievementManager's list. ReloadPanel re-checks achievements and re-initialises those same
 * rows, so Init must have built at least that many rows first. Show and Hide start fades on the
 * child objects. isShowing and GameManager.isSelectLevel are cleared, and the object is
 * deactivated, only from the fade callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchivementPanel : MonoBehaviour {

    public RectTransform panelContain;
    public Text txtCoin;
    public GameObject achivementElementPrefab;

    /// <summary>
    /// Row i always displays listAchievements[i], so list order and row order stay aligned.
    /// </summary>
    public List<AchivementElement> lstAchivementElemnt;

    /// <summary>
    /// Set true only when the fade-in callback runs and false when the fade-out one does, so Hide
    /// does nothing while a fade-in is still playing.
    /// </summary>
    public bool isShowing;

    private PanelAnim mPanelAnim;
    private UIObjectMove mUIMove;

    public void Init(int numberAchievement)
    {
        lstAchivementElemnt = new List<AchivementElement>();
        Achievement mAchivement;
        for (int i = 0; i < numberAchievement; i++)
        {
            mAchivement = AchievementManager.Instance.listAchievements[i];
            // Rows are parented under panelContain, so their layout order follows the list order.
            lstAchivementElemnt.Add(Instantiate(achivementElementPrefab, panelContain.transform).GetComponent<AchivementElement>());
            lstAchivementElemnt[i].Init(mAchivement);
        }
    }

    public void ReloadPanel(int numberAchievement)
    {
        // The check runs before the rows are re-initialised, so each row reads the list after it
        // has been updated.
        AchievementManager.Instance.CheckAchievements();
        txtCoin.text = GameManager.Instance.gold + string.Empty;
        Achievement mAchivement;
        for (int i = 0; i < numberAchievement; i++)
        {
            mAchivement = AchievementManager.Instance.listAchievements[i];
            // Existing rows are reused here, so numberAchievement must not exceed the count
            // created by Init.
            lstAchivementElemnt[i].Init(mAchivement);
        }
    }

    public void ButtonBack()
    {
        UIManager.Instance.SetActivePanelHome();
    }

    public void Show()
    {
        if (isShowing) {
            return;
        }
        GameManager.Instance.isSelectLevel = true;
        gameObject.SetActive(true);
        FadeIn();
    }

    public void Hide()
    {
        if (!isShowing) {
            return;
        }
        FadeOut();
    }

    public void FadeIn()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            mPanelAnim = transform.GetChild(i).GetComponent<PanelAnim>();
            if (mPanelAnim != null)
            {
                // Every child with a PanelAnim receives CallBackFadeIn, so the callback can run
                // more than once, and each run sets the same flag.
                mPanelAnim.FadeIn(CallBackFadeIn);
            }
            mUIMove = transform.GetChild(i).GetComponent<UIObjectMove>();
            if (mUIMove != null)
            {
                // UIObjectMove fades get no callback here, so only PanelAnim children report when
                // a fade ends.
                mUIMove.FadeIn(false);
            }
        }
    }

    public void FadeOut()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            mPanelAnim = transform.GetChild(i).GetComponent<PanelAnim>();
            if (mPanelAnim != null)
            {
                mPanelAnim.FadeOut(CallBackFadeOut);
            }
            mUIMove = transform.GetChild(i).GetComponent<UIObjectMove>();
            if (mUIMove != null)
            {
                mUIMove.FadeOut(false);
            }
        }
    }

    /// <summary>
    /// Deactivation waits for this callback, so the fade-out can play while the object is still
    /// active.
    /// </summary>
    void CallBackFadeOut()
    {
        isShowing = false;
        GameManager.Instance.isSelectLevel = false;
        gameObject.SetActive(false);
    }

    void CallBackFadeIn()
    {
        isShowing = true;
    }
}
