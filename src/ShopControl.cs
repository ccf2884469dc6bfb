/*
 * Shop panel that shows the player's gold from GameManager and opens with the shared fade flow.
 * Init refreshes the gold text, then Show sets GameManager.isSelectLevel and activates the object.
 * isShowing becomes true from a child PanelAnim's fade-in callback and false after fade-out, which
 * also clears isSelectLevel and deactivates the panel.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShopControl : MonoBehaviour {
	public Text txtGold;
	public bool isShowing;
	private PanelAnim mPanelAnim = null;
	private UIObjectMove mUIMove = null;
    void Start()
    {
        // Start fills the gold text once, and Init refreshes it each time the shop is opened.
        ReloadCoin();
    }
    public void Exit()
    {
        // Exit returns home through UIManager instead of calling this panel's Hide.
        UIManager.Instance.SetActivePanelHome();
    }
	public void ReloadCoin() {
		txtGold.text = string.Empty + GameManager.Instance.gold;
	}
	public void Init() {
		ReloadCoin ();
		Show ();
	}
	public void Show() {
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
