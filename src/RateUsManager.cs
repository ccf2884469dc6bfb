/*
 * Shows a rate-us popup after a set number of played levels and keeps the count in PlayerPrefs
 * under NUMOFLEVELPLAYED, where -10 marks that the popup should never appear again. Yes opens the
 * Android store page, grants 10000 gold and sets that mark; Later resets the count; Never only
 * sets the mark.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateUsManager : MonoBehaviour
{
    private const string iOSURL = "itms-apps://itunes.apple.com/app/id";
    private const string ANDROIDURL = "market://details?id=";

    public Button btnYes;
    public Button btnLater;
    public Button btnNever;
    public GameObject popupRateUs;
    public int NumberOfLevelPlayedToShowRateUs = 3;
    public string iOSAppId = "YOUR_IOS_APP_ID";
    public string androidPackage = string.Empty;

    /// <summary>
    /// Listeners follow the component's enabled state, so a disabled manager answers no clicks.
    /// </summary>
    private void OnEnable()
    {
        AddButtonListeners();
    }

    private void OnDisable()
    {
        RemoveButtonListener();
    }

    private void AddButtonListeners()
    {
        // PromptPopup adds them again; each is kept once so a press answers once.
        RemoveButtonListener();
        btnYes.onClick.AddListener(OnClickedYes);
        btnLater.onClick.AddListener(OnClickedLater);
        btnNever.onClick.AddListener(OnClickedNever);
    }

    private void RemoveButtonListener()
    {
        btnYes.onClick.RemoveListener(OnClickedYes);
        btnLater.onClick.RemoveListener(OnClickedLater);
        btnNever.onClick.RemoveListener(OnClickedNever);
    }

    public void OnClickedYes()
    {
        string url = string.Empty;
        url = ANDROIDURL + androidPackage;


        Application.OpenURL(url);

        PlayerPrefs.SetInt("NUMOFLEVELPLAYED", -10);
        PlayerPrefs.Save();
        UIManager.Instance.panelQuest.Init("Receive 10000 gold",false);
        GameManager.Instance.AddGold(10000);
        HidePopup();
    }

    private void OnClickedLater()
    {
        // number of level played --> 0
        PlayerPrefs.SetInt("NUMOFLEVELPLAYED", 0);
        PlayerPrefs.Save();
        HidePopup();
    }

    private void OnClickedNever()
    {
        PlayerPrefs.SetInt("NUMOFLEVELPLAYED", -10);
        PlayerPrefs.Save();
        HidePopup();
    }

    public void CheckIfPromptRateDialogue()
    {
        int numLevelPlayed = PlayerPrefs.GetInt("NUMOFLEVELPLAYED", 0);
        if (numLevelPlayed == -10)
            return;
        numLevelPlayed++;
        // With the default threshold of 3, stored counts 0 and 1 become 1 and 2 and are saved,
        // while stored 2 becomes 3 and prompts without saving; the count stays 2, so every later
        // call prompts again until a button writes a new value.
        if (numLevelPlayed >= NumberOfLevelPlayedToShowRateUs)
        {
            PromptPopup();
        }
        else
            PlayerPrefs.SetInt("NUMOFLEVELPLAYED", numLevelPlayed);
        PlayerPrefs.Save();
    }

    public void PromptPopup()
    {
        popupRateUs.gameObject.SetActive(true);
        AddButtonListeners();
    }

    private void HidePopup()
    {
        popupRateUs.gameObject.SetActive(false);
        RemoveButtonListener();
    }
}
