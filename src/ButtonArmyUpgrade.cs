/*
 * Shows one army type's upgrade button as locked or levelled from its saved "Level_Army" plus type
 * value, and on click passes the type, the avatar sprite and this button to the army upgrade
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
public class ButtonArmyUpgrade : MonoBehaviour {
	public Image avatar;
	public TYPE_ARMY type;
	public Text txtLevel;
	public GameObject imgLock;
	public Sprite[] arrSpriteBg;
	void Start() {
		Init ();
	}
	public void Init() {
		// A saved level of 0, which is also what PlayerPrefs returns for a missing key, counts as
		// locked; the parent's background uses sprite 1 when locked and sprite 0 otherwise.
		if (PlayerPrefs.GetInt ("Level_Army" + type.ToString ()) == 0) {
			avatar.color = GameManager.Instance.colorNotEnoughMana;
			txtLevel.text = "LOCK";
			transform.parent.GetComponent<Image> ().sprite = arrSpriteBg [1];
			imgLock.SetActive (true);
		} else {
			imgLock.SetActive (false);
			avatar.color = Color.white;
			transform.parent.GetComponent<Image> ().sprite = arrSpriteBg [0];
			txtLevel.text = "Level " + PlayerPrefs.GetInt ("Level_Army" + type.ToString ());
		}
	}
	public void ButtonArmyUpgradeClick() {
		SoundManager.Instance.PlaySfx (SoundType.Click);
		UIManager.Instance.panelUpgradeArmy.SetInforPanel(type, avatar.sprite, this);
	}
}
