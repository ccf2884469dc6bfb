/*
 * Upgrade hub menu whose buttons each ask UIManager to switch to the army, base or skill upgrade
 * screen, or back to home. Show activates the object and fades the children that carry PanelAnim
 * or UIObjectMove. The PanelAnim callbacks then set isShowing and GameManager.isSelectLevel, and
 * the fade-out callback deactivates the object.
 */
using UnityEngine.UI;
using UnityEngine;

public class UpgradeManager : MonoBehaviour {
    public bool isShowing;
    public Text txtGoldValue;
    #region Anim panel
    private PanelAnim mPanelAnim;
    private UIObjectMove mUIMove;
    #endregion

    public void BtnBack() {
        UIManager.Instance.SetActivePanelHome();
    }

    public void BtnUpgradeArmy() {
        UIManager.Instance.SetActivePanelUpgradeArmy();
    }

    public void BtnUpgradeBase() {
        UIManager.Instance.SetActivePanelUpgradeBase();
    }

    public void BtnUpgradeSkill() {
        UIManager.Instance.SetActivePanelUpgradeSkill();
    }

    #region show-hide
    /// <summary>
    /// isSelectLevel is set at once while isShowing waits for CallBackFadeIn, so a second Show
    /// during fade-in repeats the activation and the fade.
    /// </summary>
    public void Show() {
        if(isShowing) return;
        GameManager.Instance.isSelectLevel = true;
        gameObject.SetActive(true);
        FadeIn();
    }

    public void Hide() {
        if(!isShowing) return;
        FadeOut();
    }

    public void FadeIn() {
        for(int i =0; i < transform.childCount; i++) {
            mPanelAnim = transform.GetChild(i).GetComponent<PanelAnim>();
            if(mPanelAnim != null) {
                mPanelAnim.FadeIn(CallBackFadeIn);
            }

            mUIMove = transform.GetChild(i).GetComponent<UIObjectMove>();
            if(mUIMove != null) {
                mUIMove.FadeIn();
            }
        }
    }

    public void FadeOut() {
        for(int i = 0; i < transform.childCount; i++) {
            mPanelAnim = transform.GetChild(i).GetComponent<PanelAnim>();
            if(mPanelAnim != null) {
                mPanelAnim.FadeOut(CallBackFadeOut);
            }

            mUIMove = transform.GetChild(i).GetComponent<UIObjectMove>();
            if(mUIMove != null) {
                mUIMove.FadeOut();
            }
        }
    }
    #endregion
    #region callback
    /// <summary>
    /// Can run once per child PanelAnim; repeated runs only re-apply the same values.
    /// </summary>
    private void CallBackFadeOut() {
        isShowing = false;
        GameManager.Instance.isSelectLevel = false;
        gameObject.SetActive(false);
    }

    private void CallBackFadeIn() {
        isShowing = true;
    }
    #endregion
}
