/*
 * Spawn button for one army type. It shows the mana cost, turns to the not-enough-mana colour when
 * mana is short, spawns a unit on click, and then runs a cooldown drawn as a fill image. Costs and
 * cooldowns are read from GameManager.dataArmy.lstArmy, indexed by the enum value. Update advances
 * the cooldown in game time, and ButtonArmyClick checks lock, cooldown, pause and mana before
 * spawning.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonArmy: MonoBehaviour {
    public TYPE_ARMY type;
    public int level;
    public Text mana;
    public Image image;
    public Image imageDelay;
    public bool isLock;
    public float timeDelay;
    public void Init(bool isLock, Sprite sprite, TYPE_ARMY type)
    {
        image.sprite = sprite;
        // A NULL type forces the lock whatever the argument says, so lstArmy is never indexed with
        // NULL below.
        if (type == TYPE_ARMY.NULL) {
            isLock = true;
        }
        this.isLock = isLock;
        this.type = type;
        if (isLock)
        {
            mana.text = string.Empty;
            imageDelay.gameObject.SetActive(false);
        }
        else
        {
            imageDelay.gameObject.SetActive(true);
            mana.text = GameManager.Instance.dataArmy.lstArmy[(int)type].mana + string.Empty;
            // The cooldown resets to zero, so a freshly unlocked button can be used at once.
            timeDelay = 0;
            imageDelay.fillAmount = 0;
        }
    }

    void Update()
    {
        if (isLock) {
            return;
        }
        if (timeDelay > 0)
        {
            // The cooldown is scaled by gameSpeed; at speed 2 it ends in half the real time.
            timeDelay -= Time.deltaTime * GameManager.Instance.gameSpeed;
            if (timeDelay <= 0)
            {
                timeDelay = 0;
            }
            // Fill is remaining over total; with 1.5 of 3 seconds left it is 0.5.
            imageDelay.fillAmount = timeDelay / GameManager.Instance.dataArmy.lstArmy[(int)type].timeDelay;
        }
        else
        {
            // The colour is only recomputed once the cooldown has ended.
            if (type != TYPE_ARMY.NULL && GameManager.Instance.mana < GameManager.Instance.dataArmy.lstArmy[(int)type].mana)
            {
                image.color = GameManager.Instance.colorNotEnoughMana;
            }
            else
            {
                image.color = Color.white;
            }
        }
    }
    public void ButtonArmyClick()
    {
        if (isLock || timeDelay > 0 || GameManager.Instance.gameState == GameState.Pause ) {
            return;
        }
        // The hint is hidden before the mana check, so it also disappears on a click that cannot
        // pay.
        if (GameManager.Instance.gameState == GameState.Tutorial && UIManager.Instance.panelMainGame.tutorialButtonArmyText.gameObject.activeSelf)
        {
            UIManager.Instance.panelMainGame.tutorialButtonArmyText.gameObject.SetActive(false);
        }
        if (GameManager.Instance.mana >= GameManager.Instance.dataArmy.lstArmy[(int)type].mana)
        {
            SoundManager.Instance.PlaySfx(SoundType.Click);
            GameManager.Instance.InitArmy(type, level);
            GameManager.Instance.mana -= GameManager.Instance.dataArmy.lstArmy[(int)type].mana;
            // The cooldown starts at the full duration, so the fill begins near 1 and drains to 0.
            timeDelay = GameManager.Instance.dataArmy.lstArmy[(int)type].timeDelay;
        }
    }
}
