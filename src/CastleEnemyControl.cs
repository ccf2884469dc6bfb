using UnityEngine;

/// <summary>
/// The enemy's castle. Its mana grows with game time into GameManager.manaEnemy, which pays for
/// the enemies between waves; the level is won when it falls.
/// </summary>
public class CastleEnemyControl : Army
{
    private float mSpeedMana;
    private float mManaTime;

    #region init
    /// <summary>
    /// GameManager passes a blank info: the castle takes the enemy table's castle at the level
    /// being played (level 0, the base, in the tutorial).
    /// </summary>
    public override void Init(OBJECT_TYPE type, Army_Infor infor, bool isBoss = false)
    {
        // SetActivePanelHome turned the castle off; it is turned on first so that Awake has run.
        gameObject.SetActive(true);
        mType = type;
        mTypeArmy = TYPE_ARMY.CASTLE;
        infor = GameManager.Instance.dataEnemy.lstArmy[(int)TYPE_ARMY.CASTLE].armyInfor.GetInforPerLevel(GameManager.Instance.level);
        base.Init(type, infor);
        gameObject.layer = GameConfig.LAYER_ENEMY;
        mTypeAttack = TypeAttack.Physic;
        mDamage = infor.baseDamage;
        mHealth = infor.baseHealth;
        healthBar.SetCurrentPercent(1);
        // The castle's speed is its mana per game second.
        mSpeedMana = infor.baseSpeed;
        mManaTime = 0;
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
            GameManager.Instance.manaEnemy += (int)mManaTime;
            mManaTime -= (int)mManaTime;
        }
        if (currentState != null)
        {
            currentState.Tick();
        }
        for (int i = 0; i < currentEffect.Count; i++)
        {
            currentEffect[i].Tick();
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
        if (mHealth > armyInfor.baseHealth)
        {
            mHealth = armyInfor.baseHealth;
        }
        healthBar.SetCurrentPercent((float)mHealth / armyInfor.baseHealth);
        if (mHealth <= 0)
        {
            GameManager.Instance.Win();
            return true;
        }
        return false;
    }
}
