/*
 * One skill row: Init lights the first N level images, where N is the saved level for its skill
 * type, and Click shows that skill in the upgrade panel.
 */
using UnityEngine;
using UnityEngine.UI;
public class SkillUpgradeElement : MonoBehaviour {
	public GameObject[] arrLevelImage;
	public SkillType skillType;
	public Sprite avatar;
	private int level;
	public void Init () {
		level = PlayerPrefs.GetInt (skillType.ToString ());
		for (int i = 0; i < arrLevelImage.Length; i++) {
			// For a saved level of 2 with five images, images 0 and 1 are active and images 2 to 4
			// are hidden.
			if (i < level) {
				arrLevelImage [i].SetActive (true);
			} else {
				arrLevelImage[i].SetActive (false);
			}
		}
	}
	public void Click() {
		UIManager.Instance.panelUpgradeSkill.InitPanelInfo (skillType, avatar);
		SoundManager.Instance.PlaySfx (SoundType.Click);
	}
}
