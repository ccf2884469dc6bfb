/*
 * Victory screen that shows the level's gold reward, a star bonus and a total, lights one image
 * per earned star, and may show an Admob interstitial. ButtonNext advances GameManager.level,
 * raises the saved unlocked level, ends the tutorial if it was active and returns home.
 * ButtonReplay reopens level selection at the same level. Unlike the other panels, its fades also
 * drive a UIObjectMove on the panel object itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinPanel : MonoBehaviour {
    #region Variables
    public Text txtRewardValue;
    public Text txtStarValue;
    public Text txtTotalValue;
    public GameObject[] arrayImageStar;
    public Animator starAnimator;
    public bool isShowing;

    #endregion
    #region Anim panel
    private PanelAnim mPanelAnim;
    private UIObjectMove mUIMove;
    #endregion

    #region init method
    /// <summary>
    /// Calls Show first, so the texts are filled in the same frame, before the fade has progressed.
    /// mTotalGold is displayed as given, not computed here.
    /// </summary>
    public void Init(int mTotalGold, int numberStar) {
        Show();
        txtRewardValue.text = GameManager.Instance.arrayLevelGame[GameManager.Instance.level].coin + "";
        // The star bonus is coinOfStar times the star count: 50 per star and 2 stars shows 100.
        txtStarValue.text = (GameManager.Instance.arrayLevelGame[GameManager.Instance.level].coinOfStar * numberStar) + "";
        // The first numberStar images are turned on and the rest off; a count above the array
        // length lights all of them.
        for(int i = 0; i < arrayImageStar.Length; i++) {
            if(i < numberStar) {
                arrayImageStar[i].SetActive(true);
            }
            else {
                arrayImageStar[i].SetActive(false);
            }
        }
        txtTotalValue.text = mTotalGold + "";
        // No interstitial is shown for level indices 0, 1 and 2.
        if(GameManager.Instance.level > 2) {
            Plugin.AdmobController.instance.showInterstitial();
        }
    }
    #endregion
    #region event button
    public void ButtonNext() {
        GameManager.Instance.level++;
        // The saved Level stays one above the index and only grows: moving from index 4 to 5
        // raises a saved 5 to 6 but leaves a saved 8 as it is.
        if(PlayerPrefs.GetInt("Level") < GameManager.Instance.level+1) {
            PlayerPrefs.SetInt("Level", GameManager.Instance.level +1);
            AchievementManager.Instance.SetValue(PropertyType.Level, GameManager.Instance.level +1);
        }
        // Finishing the tutorial overrides the advance above: it resets to index 0 with a saved
        // Level of 1 and marks the first login as done.
        if(GameManager.Instance.isTutorial) {
            PlayerPrefs.SetInt("Login_First", 1);
            PlayerPrefs.SetInt("Level", 1);
            GameManager.Instance.level = 0;
            GameManager.Instance.isTutorial = false;
            Debug.Log("Finish tutorial");
        }
        // Called only after the level and tutorial changes have been applied.
        GameManager.Instance.Init();
        Hide();
        UIManager.Instance.SetActivePanelHome();
    }

    public void ButtonReplay() {
        UIManager.Instance.SetActivePanelSelectLevel();
        UIManager.Instance.panelSelectLevel.Init(GameManager.Instance.level);
        Hide();
    }

    public void ButtonRate() {
        GameManager.Instance.rateManager.OnClickedYes();
    }
    #endregion
    #region show - hide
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
        mUIMove = gameObject.GetComponent<UIObjectMove>();
        if(mUIMove != null) {
            mUIMove.FadeIn();
        }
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
        mUIMove = gameObject.GetComponent<UIObjectMove>();
        if(mUIMove != null) {
            mUIMove.FadeOut();
        }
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
