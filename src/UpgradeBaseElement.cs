/*
 * Castle upgrade panel that compares current and next-level damage, health and speed from
 * GameManager's arrays at index 8, with the castle level saved under "Level_Army" plus CASTLE.
 * ButtonUpgrade charges the price when there is enough gold, saves the raised level, rebuilds both
 * array entries from dataArmy for the new level and the one after it, updates the Upgrade_Army
 * achievement and analytics, then redraws. Show and Hide use the shared fade flow, with
 * isSelectLevel set when the fade-in completes.
 */
using UnityEngine;
using UnityEngine.UI;
public class UpgradeBaseElement : MonoBehaviour {
	public Text txtDamageCurrent, txtDamageNext;
	public Text txtHealthCurrent, txtHealthNext;
	public Text txtSpeedCurrent, txtSpeedNext;
	public Text txtPrice;
	public Text txtLevel;
	public Text txtGoldValue;
	public bool isShowing;
	private PanelAnim mPanelAnim = null;
	private UIObjectMove mUIMove = null;
	public int price;
	public GameObject particleUpgrade;
	public void Init() {
		
		// Slot 8 is paired with the CASTLE key everywhere in this class, in the current, next and
		// dataArmy arrays alike.
		Army_Infor infor = GameManager.Instance.arrayCurrenLevelArmyInfor [8];
		// Kept in a field so that ButtonUpgrade checks and charges the same price that is
		// displayed.
		price = infor.priceUpgradeNextLevel;
		txtPrice.text = price + string.Empty;
		txtLevel.text = "Level " + PlayerPrefs.GetInt("Level_Army" + TYPE_ARMY.CASTLE.ToString());
		txtDamageCurrent.text = infor.baseDamage + string.Empty;
		txtSpeedCurrent.text = infor.baseSpeed + string.Empty;
		txtHealthCurrent.text = infor.baseHealth + string.Empty;
		infor = GameManager.Instance.arrayNextLevelArmyInfor [8];
		txtDamageNext.text = infor.baseDamage + string.Empty;
		txtHealthNext.text = infor.baseHealth + string.Empty;
		txtSpeedNext.text = infor.baseSpeed + string.Empty;
	}
	public void ButtonUpgrade()
    {
        
        if (GameManager.Instance.gold >= price) {
			SoundManager.Instance.PlaySfx (SoundType.Upgrade);
			int level = PlayerPrefs.GetInt("Level_Army" + TYPE_ARMY.CASTLE.ToString());
			level++;
			// For example, with gold 500, price 300 and level 2, gold drops to 200, level 3 is
			// saved, and the infos for levels 3 and 4 are loaded.
			GameManager.Instance.AddGold (-price);
			PlayerPrefs.SetInt ("Level_Army" + TYPE_ARMY.CASTLE.ToString(), level);
			GameManager.Instance.arrayCurrenLevelArmyInfor [8] = GameManager.Instance.dataArmy.lstArmy[8].armyInfor.GetInforPerLevel (level);
			GameManager.Instance.arrayNextLevelArmyInfor [8] = GameManager.Instance.dataArmy.lstArmy[8].armyInfor.GetInforPerLevel (level + 1);
			
			// The achievement keeps the highest level reached, so it is only ever raised here.
			if (level > AchievementManager.Instance.GetProperty (PropertyType.Upgrade_Army).value) {
				AchievementManager.Instance.SetValue (PropertyType.Upgrade_Army, level);
			}
			FBAnalytics.Instance.OnUpgradeArmy (TYPE_ARMY.CASTLE.ToString (), level);
			// Init reads the refreshed array entries and the new price, so it has to run after the
			// array updates above.
			Init ();
			SoundManager.Instance.PlaySfx (SoundType.UpgradeSucces);
			particleUpgrade.SetActive (true);
		} else {
			Debug.Log ("Don't have enough gold");
			UIManager.Instance.panelQuest.Init ("Not enough gold!!! Do you want to watch ADS to get 1000 coin?", true);
		}
	}
	public void BtnBack() {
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
	private void CallBackFadeIn() {
		GameManager.Instance.isSelectLevel = true;
		isShowing = true;
	}
}
