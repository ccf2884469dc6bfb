/*
 * Fills a unit detail panel for one army type from GameManager's current-level and next-level stat
 * arrays and its army data list, then lets the player spend gold on an upgrade, an unlock or an
 * evolution. Init picks a locked or an unlocked layout, stores the prices and the type that the
 * button handlers read later, and ends by calling Show. Show and Hide run fade animations on each
 * child that carries PanelAnim or UIObjectMove. The PanelAnim callbacks set isShowing and
 * GameManager.isSelectLevel, so the visible state only changes once the animations finish.
 */
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;

public class InforPanelControl : MonoBehaviour {
    #region Variables
    /// <summary>
    /// Dialog opened with a not-enough-gold message when either purchase handler finds too little
    /// gold.
    /// </summary>
    public PanelQuestShop panelQuest;
    public TYPE_ARMY type;
    /// <summary>
    /// Gold cost read by ButtonUpgrade; Init sets it to the next-level upgrade price for an
    /// unlocked unit or to the unlock price for a locked one.
    /// </summary>
    public int price;
    /// <summary>
    /// Evolution cost from the army data list, set in both branches of Init and charged by
    /// ButtonEvolution.
    /// </summary>
    public int priceEvolution;

    public Image imgAvatar;
    public Text txtValueDamgeCurrent;
    public Text txtValueDamageNext;
    public Text txtValueHpCurrent;
    public Text txtValueHpNext;
    public Text txtValueSpeedCurrent;
    public Text txtValueSpeedNext;
    public Text txtTimeDelay;
    public Text txtTimeDelayNext;
    public Text txtDescription;
    public Text txtDesEvolution;
    public Text txtPriceEvolution;
    public Text txtPrice;
    public Text txtPriceUnLock;
    public Text txtMana;
    public Text txtLevelValue;
    public Text txtNextLevelValue;
    public Text txtName;
    public Button btnUpgrade;
    public Button btnUnlock;
    public GameObject particleUpgrade;
    public GameObject btnEvolution;
    public GameObject particleEvolution;
    /// <summary>
    /// Init shows index 0 while evolution can still be bought, and index 1 when it is already owned
    /// or the unit is locked, so the array needs at least two sprites.
    /// </summary>
    public Sprite[] arrSpriteEvolution;
    /// <summary>
    /// Set true only by CallBackFadeIn and false only by CallBackFadeOut; Show and Hide use it to
    /// skip repeated calls.
    /// </summary>
    public bool isShowing;
    /// <summary>
    /// Grid button of the unit on display; it is passed to SetLevelForArmy and re-initialised after
    /// an upgrade.
    /// </summary>
    private ButtonArmyUpgrade btnArmyUpgrade;

    #endregion
    #region Anim panel
    /// <summary>
    /// Scratch references reused for each child in FadeIn and FadeOut; they hold nothing that
    /// matters between calls.
    /// </summary>
    private PanelAnim mPanelAnim;
    private UIObjectMove mUIMove;
    private bool mIsEvolution;
    #endregion

    #region init method
    /// <summary>
    /// Rewrites every text and button for the given type and overwrites earlier values, so calling
    /// it again refreshes the panel after a purchase.
    /// </summary>
    public void Init(TYPE_ARMY type, Sprite avatar, ButtonArmyUpgrade btnArmyUpgrade) {
        this.btnArmyUpgrade = btnArmyUpgrade;
        mIsEvolution = false;
        // A unit counts as unlocked only if its current-level entry exists and has a nonzero
        // baseSpeed; otherwise the else branch builds the unlock layout.
        if (GameManager.Instance.arrayCurrenLevelArmyInfor[(int)type] != null && GameManager.Instance.arrayCurrenLevelArmyInfor[(int)type].baseSpeed != 0) {
            txtPrice.text = GameManager.Instance.arrayCurrenLevelArmyInfor[(int)type].priceUpgradeNextLevel + "";
            price = GameManager.Instance.arrayCurrenLevelArmyInfor[(int)type].priceUpgradeNextLevel;
            priceEvolution = GameManager.Instance.dataArmy.lstArmy[(int)type].priceEvolution;
            txtPriceEvolution.text = priceEvolution + "";

            btnUnlock.gameObject.SetActive(false);
            btnUpgrade.gameObject.SetActive(true);
            txtValueDamgeCurrent.text = GameManager.Instance.arrayCurrenLevelArmyInfor[(int)type].baseDamage + "";
            txtValueDamageNext.text = GameManager.Instance.arrayNextLevelArmyInfor[(int)type].baseDamage + "";
            txtValueDamageNext.gameObject.SetActive(true);

            txtValueHpCurrent.text = GameManager.Instance.arrayCurrenLevelArmyInfor[(int)type].baseHealth + "";
            txtValueHpNext.text = GameManager.Instance.arrayNextLevelArmyInfor[(int)type].baseHealth + "";
            txtValueHpNext.gameObject.SetActive(true);

            txtValueSpeedCurrent.text = GameManager.Instance.arrayCurrenLevelArmyInfor[(int)type].baseSpeed + "";
            txtValueSpeedNext.text = GameManager.Instance.arrayNextLevelArmyInfor[(int)type].baseSpeed + "";
            txtValueSpeedNext.gameObject.SetActive(true);
            // PlayerPrefs.GetInt returns 0 for a missing key, so a level that was never saved
            // shows as 0 and 1.
            txtLevelValue.text = PlayerPrefs.GetInt("Level_Army" + type.ToString()) + "";
            txtNextLevelValue.text = (PlayerPrefs.GetInt("Level_Army" + type.ToString()) + 1) + "";

            //check is button evolution
            if(PlayerPrefs.GetInt("Evolution" + type.ToString()) > 0) {
                btnEvolution.GetComponent<Image>().sprite = arrSpriteEvolution[1];
                btnEvolution.GetComponent<Button>().interactable = false;
                particleEvolution.SetActive(true);
                mIsEvolution = true;
            }
            else {
                btnEvolution.GetComponent<Image>().sprite = arrSpriteEvolution[0];
                btnEvolution.GetComponent<Button>().interactable = true;
                particleEvolution.SetActive(false);
            }
        }
        else {
            // Locked layout: evolution cannot be bought, the unlock button replaces the upgrade
            // button, the level shows as 1, and next-level stats fill the current column while the
            // next column is hidden. price becomes the unlock cost.
            btnEvolution.GetComponent<Image>().sprite = arrSpriteEvolution[1];
            btnEvolution.GetComponent<Button>().interactable = false;
            particleEvolution.SetActive(false);
            priceEvolution = GameManager.Instance.dataArmy.lstArmy[(int)type].priceEvolution;
            txtPriceEvolution.text = priceEvolution + "";

            btnUpgrade.gameObject.SetActive(false);
            btnUnlock.gameObject.SetActive(true);
            txtLevelValue.text = "1";
            txtValueDamgeCurrent.text = GameManager.Instance.arrayNextLevelArmyInfor[(int)type].baseDamage + "";
            txtValueHpCurrent.text = GameManager.Instance.arrayNextLevelArmyInfor[(int)type].baseHealth + "";
            txtValueSpeedCurrent.text = GameManager.Instance.arrayNextLevelArmyInfor[(int)type].baseSpeed + "";
            txtPrice.text = GameManager.Instance.dataArmy.lstArmy[(int)type].priceUnlock + "";
            txtPriceUnLock.text = GameManager.Instance.dataArmy.lstArmy[(int)type].priceUnlock + "";
            price = GameManager.Instance.dataArmy.lstArmy[(int)type].priceUnlock;
            txtValueDamageNext.gameObject.SetActive(false);
            txtValueHpNext.gameObject.SetActive(false);
            txtValueSpeedNext.gameObject.SetActive(false);
        }
        // Stored for ButtonUpgrade and ButtonEvolution, which take no parameter and act on the
        // last type passed to Init.
        this.type = type;
        
        txtDescription.text = GameManager.Instance.dataArmy.lstArmy[(int)type].description;
        txtDesEvolution.text = GameManager.Instance.dataArmy.lstArmy[(int)type].evolutionDes;
        txtMana.text = GameManager.Instance.dataArmy.lstArmy[(int)type].mana + "";
        txtTimeDelay.text = GameManager.Instance.dataArmy.lstArmy[(int)type].timeDelay + "";
        // Both delay fields read the same per-type timeDelay value, with no level lookup.
        txtTimeDelayNext.text = GameManager.Instance.dataArmy.lstArmy[(int)type].timeDelay + "";
        imgAvatar.sprite = avatar;
        imgAvatar.SetNativeSize();
        txtName.text = type.ToString();

        // evolution
        if(type == TYPE_ARMY.SEMURAI ||type == TYPE_ARMY.GuanYu || type == TYPE_ARMY.KNIGHT || type == TYPE_ARMY.OLAF || type == TYPE_ARMY.BERSERKER) {
            // Only the five listed types get the boost, and only when evolved. It overwrites the
            // damage and health texts set above; speed gets no boost.
            if(mIsEvolution) {
                var newDamage = GameManager.Instance.arrayCurrenLevelArmyInfor[(int)type].baseDamage;
                var newDamageNext = GameManager.Instance.arrayNextLevelArmyInfor[(int)type].baseDamage;
                var newHeath = GameManager.Instance.arrayCurrenLevelArmyInfor[(int)type].baseHealth;
                var newHeathNext = GameManager.Instance.arrayNextLevelArmyInfor[(int)type].baseHealth;
                // The cast truncates the bonus: with a ratio of 0.2, a base damage of 57 becomes
                // 57 + 11 = 68.
                newDamage += (int)(newDamage * GameConfig.EVOLUTION_RATIO);
                newDamageNext += (int)(newDamageNext * GameConfig.EVOLUTION_RATIO);
                newHeath += (int)(newHeath * GameConfig.EVOLUTION_RATIO);
                newHeathNext += (int)(newHeathNext * GameConfig.EVOLUTION_RATIO);
                txtValueDamgeCurrent.text = newDamage + "";
                txtValueDamageNext.text = newDamageNext + "";
                txtValueDamageNext.gameObject.SetActive(true);

                txtValueHpCurrent.text = newHeath + "";
                txtValueHpNext.text = newHeathNext + "";
                txtValueHpNext.gameObject.SetActive(true);
            }
        }
        

        // If the panel is already showing, Show returns at once, so a refresh through Init updates
        // the contents without replaying the fade.
        Show();
    }
    #endregion

    #region event button
    public void ButtonCloseClick() {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        Hide();
    }

    /// <summary>
    /// Compares gold with the price from the last Init; on success SetLevelForArmy receives that
    /// price, and the grid button and analytics are updated afterwards.
    /// </summary>
    public void ButtonUpgrade() {
        if(GameManager.Instance.gold >= price) {
            SoundManager.Instance.PlaySfx(SoundType.Upgrade);
            GameManager.Instance.SetLevelForArmy(type, imgAvatar.sprite, price, btnArmyUpgrade);
            // Re-initialised after SetLevelForArmy so the grid button reflects the change; the
            // analytics call below also reads the saved level after it.
            btnArmyUpgrade.Init();
            SoundManager.Instance.PlaySfx(SoundType.UpgradeSucces);
            particleUpgrade.SetActive(true);
            FBAnalytics.Instance.OnUpgradeArmy(type.ToString(), PlayerPrefs.GetInt("Level_Army" + type.ToString()));
        }
        else {
            Debug.Log("Don't have enough gold");
            panelQuest.Init("Not enough gold!!! Do you want to watch ADS to get 1000 coin?", true);
        }
    }

    /// <summary>
    /// Saves the evolution flag before taking the gold, then re-runs Init on the panel that
    /// UIManager holds to redraw the boosted stats and the disabled evolution button.
    /// </summary>
    public void ButtonEvolution() {
        if(GameManager.Instance.gold >= priceEvolution) {
            PlayerPrefs.SetInt("Evolution" + type.ToString(), 1);
            GameManager.Instance.AddGold(-priceEvolution);
            UIManager.Instance.panelUpgradeArmy.panelInfor.Init(type, imgAvatar.sprite, btnArmyUpgrade);
            particleUpgrade.SetActive(true);
        }
        else {
            panelQuest.Init("Not enough gold!!! Do you want to watch ADS to get 1000 coin?", true);
        }
    }
    #endregion
    #region show - hide
    public void Show() {
        if(isShowing) return;
        GameManager.Instance.isSelectLevel = true;
        gameObject.SetActive(true);
        FadeIn();
    }

    /// <summary>
    /// Does nothing until a fade-in callback has set isShowing, so a Hide issued during fade-in is
    /// ignored.
    /// </summary>
    public void Hide() {
        if(!isShowing) return;
        FadeOut();
    }

    /// <summary>
    /// Every child PanelAnim gets the same callback, so with several such children CallBackFadeIn
    /// runs once per child.
    /// </summary>
    public void FadeIn() {
        for(int i =0; i < transform.childCount; i++) {
            mPanelAnim = transform.GetChild(i).GetComponent<PanelAnim>();
            if(mPanelAnim != null) {
                mPanelAnim.FadeIn(CallBackFadeIn);
            }

            mUIMove = transform.GetChild(i).GetComponent<UIObjectMove>();
            if(mUIMove != null) {
                mUIMove.FadeIn();
            }
        }
    }

    public void FadeOut() {
        for(int i = 0; i < transform.childCount; i++) {
            mPanelAnim = transform.GetChild(i).GetComponent<PanelAnim>();
            if(mPanelAnim != null) {
                mPanelAnim.FadeOut(CallBackFadeOut);
            }

            mUIMove = transform.GetChild(i).GetComponent<UIObjectMove>();
            if(mUIMove != null) {
                mUIMove.FadeOut();
            }
        }
    }
    #endregion
    #region callback
    /// <summary>
    /// Runs when a child PanelAnim finishes fading out; deactivating the object here rather than in
    /// Hide keeps it visible during the animation.
    /// </summary>
    private void CallBackFadeOut() {
        isShowing = false;
        GameManager.Instance.isSelectLevel = false;
        gameObject.SetActive(false);
    }

    private void CallBackFadeIn() {
        isShowing = true;
    }
    #endregion
}
