/*
 * Message popup with a title and either a single OK button or watch and later buttons. Init sets
 * the text and buttons, then Show sets GameManager.isSelectLevel, activates the object and starts
 * the fade-in. isShowing becomes true only when a child PanelAnim's fade-in callback fires, and
 * false again after fade-out, which also clears isSelectLevel and deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;
public class PanelQuestShop : MonoBehaviour {
	public Text txtTitle;
	public GameObject btnOk;
	public GameObject btnWatch;
    public GameObject btnLater;
	public bool isShowing;
	private PanelAnim mPanelAnim = null;
	private UIObjectMove mUIMove = null;
	public void Init(string title, bool isRateUs = false) {
		txtTitle.text = title;
		// With isRateUs true, only the watch and later buttons are visible; otherwise only OK is.
		if (isRateUs) {
			
			btnOk.SetActive (false);
			btnWatch.SetActive (true);
            btnLater.SetActive(true);
		} else {
			
			btnOk.SetActive (true);
			btnWatch.SetActive (false);
            btnLater.SetActive(false);
		}
		Show ();
	}
	public void Show() {
		// The flag is set only once the fade-in finishes, so a second Show during a running
		// fade-in is not blocked.
		if (isShowing) {
			return;
		}
		GameManager.Instance.isSelectLevel = true;
		gameObject.SetActive (true);
		FadeIn ();
	}
	public void Hide() {
		if (!isShowing) {
			return;
		}
		FadeOut ();
	}
	public void FadeIn() {
		mUIMove = gameObject.GetComponent<UIObjectMove> ();
		if (mUIMove != null) {
			mUIMove.FadeIn (false);
		}

		// Each direct child is checked for both a PanelAnim and a UIObjectMove; only the PanelAnim
		// children report completion back.
		for (int i = 0; i < transform.childCount; i++) {
			mPanelAnim = transform.GetChild(i).GetComponent<PanelAnim> ();
			if (mPanelAnim != null) {
				mPanelAnim.FadeIn (CallBackFadeIn);
			}

			mUIMove = transform.GetChild(i).GetComponent<UIObjectMove>();
			if (mUIMove != null) {
				mUIMove.FadeIn (false);
			}
		}
	}
	public void FadeOut() {
		mUIMove = gameObject.GetComponent<UIObjectMove> ();
		if (mUIMove != null) {
			mUIMove.FadeOut (false);
		}
		for (int i = 0; i < transform.childCount; i++) {
			mPanelAnim = transform.GetChild(i).GetComponent<PanelAnim> ();
			if (mPanelAnim != null) {
				mPanelAnim.FadeOut (CallBackFadeOut);
			}

			mUIMove = transform.GetChild(i).GetComponent<UIObjectMove>();
			if (mUIMove != null) {
				mUIMove.FadeOut (false);
			}
		}
	}
	private void CallBackFadeOut () {
		isShowing = false;
		GameManager.Instance.isSelectLevel = false;
		gameObject.SetActive (false);
	}
	private void CallBackFadeIn() {
		isShowing = true;
	}
}
