/*
 * Skill upgrade screen. Init refreshes every SkillUpgradeElement row and clicks the first one,
 * which calls InitPanelInfo to fill the detail area. InitPanelInfo reads the skill's saved level
 * from PlayerPrefs, keyed by the skill type name, and its level info from GameManager.dataSkill,
 * then shows only the stat rows that skill uses. ButtonUpgrade spends gold through GameManager,
 * raises the level and redraws the rows and details, or opens the quest popup when gold is short
 * or the level is capped.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class PanelUpgradeSkill : MonoBehaviour {
	public Text txtDamage;
	public Text txtTime;
	public Text txtHealth;
	public Text txtSpirit;
	public Text txtDescription;
	public Text txtPrice;
	public Text txtGold;
	public SkillUpgradeElement[] arrSkill;
	public GameObject particleUpgrade;
    public GameObject btnUpgrade;
	public Image avatar;
	public bool isShowing;
	private PanelAnim mPanelAnim = null;
	private UIObjectMove mUIMove = null;
	private Sprite mAvatar;
	private SkillInfo skillInfor;
	private SkillType skillType;
	public void Init () {
		for (int i = 0; i < arrSkill.Length; i++) {
			arrSkill [i].Init ();
		}
		// Requires at least one element in arrSkill; clicking element 0 makes it fill the detail
		// panel with its own skill.
		arrSkill[0].Click();
	}
	public void InitPanelInfo(SkillType type, Sprite avatar) {
		skillType = type;
        // A saved level of 3 or more is the cap and hides the upgrade button; for example, level 2
        // keeps it visible.
        if(PlayerPrefs.GetInt(skillType.ToString()) >= 3)
        {
            btnUpgrade.SetActive(false);
        }
        else
        {
            btnUpgrade.SetActive(true);
        }
		mAvatar = avatar;
		this.avatar.sprite = avatar;
		// Every optional stat row is hidden first so that only the one switched on in the switch
		// below shows; the spirit and description texts are set for every skill.
		HideAllInfor ();
		// The skill enum's integer value indexes lstSkillInfo, so the list order has to follow the
		// enum order.
		skillInfor = GameManager.Instance.dataSkill.lstSkillInfo [(int)type].GetLevelInfo ();
		txtPrice.text = skillInfor.price + string.Empty;
        
		switch (type) {
		case SkillType.BERSERK:
			txtTime.transform.parent.gameObject.SetActive (true);
			txtTime.text = skillInfor.timeRemain + string.Empty;
			txtSpirit.text = skillInfor.soulValue + string.Empty;
			break;
		case SkillType.FREEZE:
			txtTime.transform.parent.gameObject.SetActive (true);
			txtTime.text = skillInfor.timeRemain + string.Empty;
			txtSpirit.text = skillInfor.soulValue + string.Empty;
			break;
		case SkillType.HEAL:
			txtHealth.transform.parent.gameObject.SetActive (true);
			txtSpirit.text = skillInfor.soulValue + string.Empty;
			// HEAL shows its damage field as the amount in the health row.
			txtHealth.text = skillInfor.damage + string.Empty;
			break;
		case SkillType.THUNDER:
			txtDamage.transform.parent.gameObject.SetActive (true);
			txtSpirit.text = skillInfor.soulValue + string.Empty;
			txtDamage.text = skillInfor.damage + string.Empty;
			break;
		}
		txtDescription.text = skillInfor.description;
	}
	private void HideAllInfor() {
		txtDamage.transform.parent.gameObject.SetActive (false);
		txtHealth.transform.parent.gameObject.SetActive (false);
		txtTime.transform.parent.gameObject.SetActive (false);

	}
    public void ButtonUpgrade()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        if (GameManager.Instance.gold >= skillInfor.price)
        {
            Debug.Log("Type of skill = " + skillType);
            // The cap is checked only after the gold check passes, so a capped skill with too
            // little gold gets the gold prompt instead.
            if (PlayerPrefs.GetInt(skillType.ToString()) >= 3)
            {
                UIManager.Instance.panelQuest.Init("Skill Level Max", false);
                return;
            }
            GameManager.Instance.dataSkill.lstSkillInfo[(int)skillType].UpgradeLevel();
            particleUpgrade.SetActive(true);
            for (int i = 0; i < arrSkill.Length; i++)
            {
                arrSkill[i].Init();
            }
            // skillInfor still holds the info for the level before the upgrade, so the price
            // charged is the one that was shown; InitPanelInfo then reloads it for the new level.
            GameManager.Instance.AddGold(-skillInfor.price);
            InitPanelInfo(skillType, mAvatar);
        }
        else {
			// Passing true makes the quest popup show its watch and later buttons instead of OK.
			UIManager.Instance.panelQuest.Init ("Not enough gold!!! Do you want to watch ADS to get 1000 coin?", true);
		}
    }
	public void ButtonBack() {
		SoundManager.Instance.PlaySfx (SoundType.Click);
		UIManager.Instance.SetActivePanelHome ();
	}
	public void Show() {
		if (isShowing) {
			return;
		}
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
	/// <summary>
	/// Unlike the popups, this panel sets isSelectLevel when the fade-in completes rather than in
	/// Show.
	/// </summary>
	private void CallBackFadeIn() {
		isShowing = true;
		GameManager.Instance.isSelectLevel = true;
	}
}
