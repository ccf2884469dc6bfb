using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's castle. Its mana grows with game time and pays for units; the arrow volley hurts
/// every enemy on the field; the battle is lost when it falls.
/// </summary>
public class CastleControl : Army
{
    // The mana speed can be raised this many times in one battle.
    private const int MAX_LEVEL_SPEED_MANA = 5;

    private float mSpeedMana;
    private float mManaTime;
    private int mLevelSpeedMana;
    private int mPriceSpeedMana;

    #region init
    /// <summary>
    /// GameManager passes a blank info: the castle takes the one the castle upgrade reached, or
    /// the base one in the tutorial, as InitArmy does.
    /// </summary>
    public override void Init(OBJECT_TYPE type, Army_Infor infor, bool isBoss = false)
    {
        // SetActivePanelHome turned the castle off; it is turned on first so that Awake has run.
        gameObject.SetActive(true);
        mType = type;
        mTypeArmy = TYPE_ARMY.CASTLE;
        if (GameManager.Instance.gameState == GameState.Tutorial)
        {
            infor = GameManager.Instance.dataArmy.lstArmy[(int)TYPE_ARMY.CASTLE].armyInfor;
        }
        else
        {
            infor = GameManager.Instance.arrayCurrenLevelArmyInfor[(int)TYPE_ARMY.CASTLE];
        }
        base.Init(type, infor);
        gameObject.layer = GameConfig.LAYER_PLAYER;
        mTypeAttack = TypeAttack.Physic;
        mDamage = infor.baseDamage;
        mHealth = infor.baseHealth;
        healthBar.SetCurrentPercent(1);
        // The castle's speed is its mana per game second.
        mSpeedMana = infor.baseSpeed;
        mManaTime = 0;
        mLevelSpeedMana = 0;
        mPriceSpeedMana = GameConfig.MANA_VALUE_UPGRADE;
    }
    #endregion

    private void Update()
    {
        if (GameManager.Instance.gameState != GameState.Playing && GameManager.Instance.gameState != GameState.Tutorial)
        {
            return;
        }
        // Mana comes in whole points; the fraction is kept for the next frame.
        mManaTime += Time.deltaTime * GameManager.Instance.gameSpeed * mSpeedMana;
        if (mManaTime >= 1)
        {
            GameManager.Instance.mana += (int)mManaTime;
            mManaTime -= (int)mManaTime;
        }
        // Spending on units does not refresh the text, so it is shown every frame.
        ShowMana();
        if (currentState != null)
        {
            currentState.Tick();
        }
        for (int i = 0; i < currentEffect.Count; i++)
        {
            currentEffect[i].Tick();
        }
    }

    #region mana
    public void AddMana(int numberMana)
    {
        GameManager.Instance.mana += numberMana;
        ShowMana();
    }

    /// <summary>
    /// Pays the current price in mana and raises the mana speed by half the base speed. Returns
    /// the next price, or 0 after the last level.
    /// </summary>
    public int UpgradeSpeedMana()
    {
        GameManager.Instance.mana -= mPriceSpeedMana;
        ShowMana();
        mLevelSpeedMana++;
        mSpeedMana += armyInfor.baseSpeed / 2;
        if (mLevelSpeedMana >= MAX_LEVEL_SPEED_MANA)
        {
            mPriceSpeedMana = 0;
        }
        else
        {
            mPriceSpeedMana = GameConfig.MANA_VALUE_UPGRADE * (mLevelSpeedMana + 1);
        }
        return mPriceSpeedMana;
    }

    private void ShowMana()
    {
        UIManager.Instance.panelMainGame.mana.text = GameManager.Instance.mana.ToString();
    }
    #endregion

    #region battle
    /// <summary>
    /// The arrow volley: every active enemy takes the castle's damage. ArrowCastleControl is only
    /// its look.
    /// </summary>
    public override void Attack()
    {
        // A copy, so that a hit that changes the enemy set does not break the loop.
        foreach (Army enemy in new List<Army>(GameManager.Instance.listEnemyActive))
        {
            enemy.TakeDamage(mDamage, mTypeAttack, this);
        }
    }

    public override bool TakeDamage(int damge, TypeAttack typeAttack, Army attacker = null)
    {
        if (!base.TakeDamage(damge, typeAttack))
        {
            return false;
        }
        if (typeAttack == TypeAttack.Magic)
        {
            damge -= armyInfor.resismagic * damge / 100;
        }
        else
        {
            damge -= armyInfor.armor * damge / 100;
        }
        mHealth -= damge;
        // A heal cannot raise the castle above its full health.
        if (mHealth > armyInfor.baseHealth)
        {
            mHealth = armyInfor.baseHealth;
        }
        healthBar.SetCurrentPercent((float)mHealth / armyInfor.baseHealth);
        if (mHealth <= 0)
        {
            GameManager.Instance.GameOver();
            return true;
        }
        return false;
    }
    #endregion
}
