/*
 * Button that buys mana-speed upgrades for the castle. While locked, a slider and "mana/price"
 * text show progress toward the current price. Update unlocks the button once mana reaches the
 * price and locks it again when mana drops below. Click calls castle.UpgradeSpeedMana and takes
 * its return value as the next price; 0 marks the maximum level and locks the button for good. In
 * a tutorial, the first time the upgrade becomes affordable the game pauses and a hint shows, and
 * Click later restores the Tutorial state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonUpgradeManaSpeed : MonoBehaviour {

    public Slider sliderUpgrade;
    public Text txtTutorial;
    public Text txtProgressMeat;
    public GameObject effectCanActive;
    public GameObject txtUpgrade;

    private bool isLock;
    private bool mIsTutorial;
    public Text txtLevel;
    /// <summary>
    /// A price of 0 means the maximum level has been reached.
    /// </summary>
    private int priceManaUpgrade;
    private Image image;
    /// <summary>
    /// Separator placed between current mana and price in the progress text.
    /// </summary>
    private string mSymboyDevide = "/";

    private void Start()
    {
        image = gameObject.GetComponent<Image>();
        priceManaUpgrade = GameConfig.MANA_VALUE_UPGRADE;
        isLock = true;
        image.color = GameManager.Instance.colorNotEnoughMana;
    }

    /// <summary>
    /// Init repeats Start's reset and also resets the slider, texts and tutorial flag, so it can be
    /// called again to start a fresh round.
    /// </summary>
    public void Init()
    {
        image = gameObject.GetComponent<Image>();
        priceManaUpgrade = GameConfig.MANA_VALUE_UPGRADE;
        isLock = true;
        image.color = GameManager.Instance.colorNotEnoughMana;
        sliderUpgrade.maxValue = priceManaUpgrade;
        sliderUpgrade.value = 0;
        sliderUpgrade.gameObject.SetActive(true);
        txtProgressMeat.text = sliderUpgrade.value + mSymboyDevide + sliderUpgrade.maxValue;
        effectCanActive.SetActive(false);
        txtUpgrade.SetActive(false);
        txtTutorial.gameObject.SetActive(false);

        mIsTutorial = false;
        if (GameManager.Instance.gameState == GameState.Tutorial)
        {
            mIsTutorial = true;
        }
    }
    private void Update()
    {
        if (isLock)
        {
            // The non-zero test keeps a maxed button locked whatever the mana.
            if (GameManager.Instance.mana >= priceManaUpgrade && priceManaUpgrade != 0)
            {
                isLock = false;
                image.color = Color.white;
                effectCanActive.SetActive(true);
                txtUpgrade.SetActive(true);
                sliderUpgrade.gameObject.SetActive(false);

                if (GameManager.Instance.gameState == GameState.Tutorial && mIsTutorial)
                {
                    GameManager.Instance.gameState = GameState.Pause;
                    txtTutorial.gameObject.SetActive(true);
                }
            }
            if (GameManager.Instance.mana <= sliderUpgrade.maxValue)
            {
                // With a price of 50 and mana 30, the slider sits at 30 and the text reads
                // "30/50".
                sliderUpgrade.value = GameManager.Instance.mana;
                txtProgressMeat.text = sliderUpgrade.value + mSymboyDevide + sliderUpgrade.maxValue;
            }
        }
        else
        {
            // Mana falling below the price, after being spent elsewhere, locks the button again.
            if (GameManager.Instance.mana < priceManaUpgrade)
            {
                isLock = true;
                image.color = GameManager.Instance.colorNotEnoughMana;
                effectCanActive.SetActive(false);
                sliderUpgrade.gameObject.SetActive(true);
                sliderUpgrade.value = GameManager.Instance.mana;
                txtProgressMeat.text = sliderUpgrade.value + mSymboyDevide + sliderUpgrade.maxValue;
                txtUpgrade.SetActive(false);
            }
        }
    }

    public void Click()
    {
        if (isLock) {
            return;
        }
        // The returned value becomes the price that Update compares mana against from now on.
        priceManaUpgrade = GameManager.Instance.castle.UpgradeSpeedMana();

        SoundManager.Instance.PlaySfx(SoundType.UpgradeSucces);
        // From here the button stays locked, because Update never unlocks it while the price is 0.
        if (priceManaUpgrade == 0)
        {
            isLock = true;
            txtLevel.text = "MAX";
            effectCanActive.SetActive(false);
            // The last level ends the tutorial's pause too, as no next price can be reached.
            if (mIsTutorial)
            {
                mIsTutorial = false;
                GameManager.Instance.gameState = GameState.Tutorial;
                txtTutorial.gameObject.SetActive(false);
            }
        }
        else {
            sliderUpgrade.maxValue = priceManaUpgrade;
            // If the next price is already affordable, the button stays unlocked and the slider
            // stays hidden.
            if (priceManaUpgrade > GameManager.Instance.mana)
            {
                sliderUpgrade.gameObject.SetActive(true);
                sliderUpgrade.value = GameManager.Instance.mana;
                txtProgressMeat.text = sliderUpgrade.value + mSymboyDevide + sliderUpgrade.maxValue;

                // The tutorial resumes once the upgrade has been bought and the next price is out of
                // reach.
                if (mIsTutorial)
                {
                    mIsTutorial = false;
                    GameManager.Instance.gameState = GameState.Tutorial;
                    txtTutorial.gameObject.SetActive(false);
                }
            }
            else
            {
                // The slider is filled to the price while hidden, so it is full if it is shown
                // again.
                sliderUpgrade.value = priceManaUpgrade;
            }
        }
    }
}
