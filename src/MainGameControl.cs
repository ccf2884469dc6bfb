/*
 * Runs the in-game HUD. Init or InitTutorial fills the army buttons, resets the spirit counter and
 * the skill and mana-upgrade buttons, then shows the control panel. Win and GameOver hide that
 * panel and open a result panel. Outside callers push timer, wave and speed text in. Show and Hide
 * fade this object and its direct children, and isShowing is set only in the fade callbacks, so it
 * stays false until a PanelAnim child reports a finished fade-in.
 */
using DG.Tweening;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;

public class MainGameControl : MonoBehaviour
{
	public PanelControl panelControl;

	public GameObject buttonPause;

	public Text txtTime;

	public Text tutorialButtonArmyText;

	public Text tutorialArmy;

	public Text txtTextGameSpeed;

	public Text txtTextTutorSpeed;

	public GameOverPanel panelGameOver;

	public GameOverPanel panelPauseGame;

	public WinPanel panelWin;

	public ButtonArmy[] arrayButtonArmy;

	public ButtonSkillArrow buttonSkill;

	public ButtonUpgradeManaSpeed btnUpgradeManaSpeed;

	public Text mana;

	public Text spiritNumber;

	public Text wave;

	private int mMinute;

	private int mSec;

	private Vector3 mRotation;

	public bool isShowing;

	private PanelAnim mPanelAnim;

	private UIObjectMove mUIMove;

	public void Init(ButtonArmyIsSelected[] arrayButton)
	{
		buttonPause.SetActive(true);
		tutorialButtonArmyText.gameObject.SetActive(false);
		tutorialArmy.gameObject.SetActive(false);
		txtTextGameSpeed.text = "x1";
		for (int i = 0; i < arrayButtonArmy.Length; i++)
		{
			// An entry whose isUnLock is false gets its sprite image, and one whose isUnLock is
			// true gets spriteLock. arrayButton is indexed by the button loop, so it needs at
			// least as many entries as arrayButtonArmy.
			if (!arrayButton[i].isUnLock)
			{
				arrayButtonArmy[i].Init(arrayButton[i].isUnLock, arrayButton[i].sprite.sprite, arrayButton[i].type);
			}
			else
			{
				arrayButtonArmy[i].Init(arrayButton[i].isUnLock, arrayButton[i].spriteLock.sprite, arrayButton[i].type);
			}
		}
		panelControl.gameObject.SetActive(true);
		spiritNumber.text = (0L).ToString();
		buttonSkill.Init();
		btnUpgradeManaSpeed.Init();
		if (GameManager.Instance.gameState == GameState.Tutorial)
		{
			txtTextTutorSpeed.gameObject.SetActive(true);
		}
	}

	public void SetWave(int waveCurrent, int maxWave)
	{
		wave.text = "WAVE: " + waveCurrent + "/" + maxWave;
	}

	public void InitTutorial()
	{
		buttonPause.SetActive(false);
		int i = 0;
		for (int num = arrayButtonArmy.Length; i < num; i++)
		{
			// The tutorial ignores unlock state. It reads lstArmy by position and takes each icon
			// from arraySpritePerLevelArmy at the army type's integer value.
			Level_Army level_Army = GameManager.Instance.dataArmy.lstArmy[i];
			arrayButtonArmy[i].Init(false, GameManager.Instance.arraySpritePerLevelArmy[(int)level_Army.type].icon, level_Army.type);
		}
		panelControl.gameObject.SetActive(true);
		spiritNumber.text = (0L).ToString();
		buttonSkill.Init();
		btnUpgradeManaSpeed.Init();
		SetSelectArmyTutorial();
	}

	public void Win(int totalGold, int numberStar)
	{
		panelControl.gameObject.SetActive(false);
		panelWin.Init(totalGold, numberStar);
	}

	public void GameOver()
	{
		panelControl.gameObject.SetActive(false);
		panelGameOver.Show();
		// The interstitial ad is requested only once the level number is above 2.
		if (GameManager.Instance.level > 2)
		{
			Plugin.AdmobController.instance.showInterstitial();
		}
	}

	public void SetTextTime(int time)
	{
		// For example, 125 seconds gives 2 and 5, which shows as "02:05".
		mMinute = time / 60;
		mSec = time % 60;
		txtTime.text = string.Format("{0:00}:{1:00}", mMinute, mSec);
	}

	public void PauseGame()
	{
		panelPauseGame.Show();
		GameManager.Instance.Pause();
		SoundManager.Instance.StopMusic();
	}

	public void SetSelectArmyTutorial()
	{
		tutorialButtonArmyText.gameObject.SetActive(true);
	}

	public void SetGameSpeed()
	{
		float num = GameManager.Instance.gameSpeed;
		// Each press steps through a cycle: 1 becomes 1.5 (shown as "x2"), 1.5 becomes 2 (shown as
		// "x4"), and 2 wraps back to 1 (shown as "x1"). The exact float comparisons hold because
		// halves are exact in binary.
		if (num == 2f)
		{
			num = 1f;
			txtTextGameSpeed.text = "x1";
		}
		else
		{
			num += 0.5f;
			if (num == 1.5f)
			{
				txtTextGameSpeed.text = "x2";
			}
			else
			{
				txtTextGameSpeed.text = "x4";
			}
		}
		SingletonTemplate<FBAnalytics>.Instance.OnChangeSpeedGame(num);
		txtTextTutorSpeed.gameObject.SetActive(false);
		GameManager.Instance.gameSpeed = num;
	}

	public void Show()
	{
		// Repeated calls while already shown do nothing, so the fade is not restarted.
		if (!isShowing)
		{
			GameManager.Instance.isSelectLevel = true;
			gameObject.SetActive(true);
			FadeIn();
		}
	}

	public void Hide()
	{
		if (isShowing)
		{
			FadeOut();
		}
	}

	public void FadeIn()
	{
		mUIMove = gameObject.GetComponent<UIObjectMove>();
		if (mUIMove != null)
		{
			mUIMove.FadeIn(false, null);
		}
		for (int i = 0; i < transform.childCount; i++)
		{
			// Only PanelAnim children are handed CallBackFadeIn. UIObjectMove components on this
			// object and on its children fade without a callback.
			mPanelAnim = transform.GetChild(i).GetComponent<PanelAnim>();
			if (mPanelAnim != null)
			{
				mPanelAnim.FadeIn(CallBackFadeIn);
			}
			mUIMove = transform.GetChild(i).GetComponent<UIObjectMove>();
			if (mUIMove != null)
			{
				mUIMove.FadeIn(false, null);
			}
		}
	}

	public void FadeOut()
	{
		mUIMove = gameObject.GetComponent<UIObjectMove>();
		if (mUIMove != null)
		{
			mUIMove.FadeOut(false, null);
		}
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
				mUIMove.FadeOut(false, null);
			}
		}
	}

	private void CallBackFadeOut()
	{
		// Undoes what Show set. Deactivating here, rather than in Hide, lets the fade-out play out
		// first.
		isShowing = false;
		GameManager.Instance.isSelectLevel = false;
		gameObject.SetActive(false);
	}

	private void CallBackFadeIn()
	{
		isShowing = true;
	}
}
