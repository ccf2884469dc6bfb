/*
 * Settings popup that toggles music and sound through the saved "music" and "sound" PlayerPrefs
 * flags, where a value above 0 means on, and passes the matching volumes to SoundManager.
 * ButtonSetting refreshes both icons from the saved flags before showing. Show and Hide follow the
 * shared fade flow: a child PanelAnim's fade-in callback sets isShowing, and fade-out clears it,
 * clears GameManager.isSelectLevel and deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;
public class SettingControl : MonoBehaviour {
	public Image btnSound;
	public Image btnMusic;
	public Slider slideMusic;
	public Slider slideSound;
	public Sprite[] spriteSound;
	public Sprite[] spriteMusic;
	public bool isShowing;
	private PanelAnim mPanelAnim = null;
	private UIObjectMove mUIMove = null;
	public void Init() {
		// Sprite index 0 is used when a flag is on and index 1 when it is off; a missing key reads
		// as 0 and shows the off sprite.
		if (PlayerPrefs.GetInt ("sound") > 0) {
			btnSound.sprite = spriteSound [0];
		} else
			btnSound.sprite = spriteSound [1];
		if (PlayerPrefs.GetInt ("music") > 0) {
			btnMusic.sprite = spriteMusic [0];
		} else
			btnMusic.sprite = spriteMusic [1];
	}
	public void OnMusicClick() {
		if (PlayerPrefs.GetInt ("music") > 0) {			
			PlayerPrefs.SetInt ("music", 0);
			btnMusic.sprite = spriteMusic[1];
			// Turning music back on restores volume 1, while OnSoundClick restores sound to 0.5.
			SoundManager.Instance.SetMusicVolum (0);
		} else {
			PlayerPrefs.SetInt ("music", 1);
			btnMusic.sprite = spriteMusic[0];
			SoundManager.Instance.SetMusicVolum (1);
		}
	}
	public void OnSoundClick() {
		if (PlayerPrefs.GetInt ("sound") > 0) {			
			PlayerPrefs.SetInt ("sound", 0);
			btnSound.sprite = spriteSound[1];
			SoundManager.Instance.SetVolum (0);
		} else {
			PlayerPrefs.SetInt ("sound", 1);
			btnSound.sprite = spriteSound [0];
			SoundManager.Instance.SetVolum (0.5f);
		}
	}
	public void ButtonSetting() {
		Init ();
		Show ();
		SoundManager.Instance.PlaySfx (SoundType.Click);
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
		// The click sound plays only when the panel is actually showing, since the early return
		// comes first.
		SoundManager.Instance.PlaySfx (SoundType.Click);
		FadeOut ();
	}
	public void FadeIn() {
		mUIMove = gameObject.GetComponent<UIObjectMove> ();
		if (mUIMove != null) {
			mUIMove.FadeIn (false);
		}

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
	/// <summary>
	/// The sliders set the volumes directly without changing the saved flags or the icons.
	/// </summary>
	public void SliderMusic() {
		SoundManager.Instance.SetMusicVolum (slideMusic.value);
	}
	public void SlideSound() {
		SoundManager.Instance.SetVolum (slideSound.value);
	}
}
