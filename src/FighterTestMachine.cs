/*
 * Fighter variant with the Fighter sprite set and type. It cuts incoming damage by armor or magic
 * resistance, and when evolved sends a quarter of physical damage back to the attacker. Init
 * assigns runState straight to currentState and, for a boss, arms a one-time skill. The first time
 * an accepted hit leaves the boss below 200 health, that skill shields every active enemy. Each
 * hit, accepted or not, also rolls for this unit's own shield before the base class check.
 */
using System.Collections.Generic;
using UnityEngine;


public class FighterTestMachine : Army
{
    /// <summary>
    /// True only for a boss; cleared the first time BuffShieldAllEnemy runs, so the buff fires at
    /// most once per Init.
    /// </summary>
    bool mIsCanUseSkill;
    public FighterTestMachine()
    {
    }
    public override void Init(OBJECT_TYPE type, Army_Infor infor, bool isBoss = false)
    {
        base.Init(type, infor, false);
        // Assigned directly rather than through SetState, which the other unit types use.
        currentState = runState;
        mTypeArmy = TYPE_ARMY.FIGHTER;
        healthBar.SetCurrentPercent(1);
        mTypeAttack = TypeAttack.Physic;
        listArmyCollision.Clear();
        mSpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        range.TurnOnRange();
        if (type == OBJECT_TYPE.ENEMY)
        {
            gameObject.transform.position = GameManager.Instance.positionInitEnemy.transform.position;
            arraySpriteAttack = GameManager.Instance.arraySpritePerLevelEnemy[2].arraySprite[infor.levelSprite].arraySpriteAttackPerLevel;
            arraySpriteDead = GameManager.Instance.arraySpritePerLevelEnemy[2].arraySprite[infor.levelSprite].arraySpriteDeadPerLevel;
            arraySpriteRun = GameManager.Instance.arraySpritePerLevelEnemy[2].arraySprite[infor.levelSprite].arraySpriteRunPerLevel;
            gameObject.layer = GameConfig.LAYER_ENEMY;
            transform.eulerAngles = new Vector3(0, 180, 0);

        }
        else
        {
            gameObject.transform.position = GameManager.Instance.positionInitPlayer.transform.position;
            arraySpriteAttack = GameManager.Instance.arraySpritePerLevelArmy[2].arraySprite[infor.levelSprite].arraySpriteAttackPerLevel;
            arraySpriteDead = GameManager.Instance.arraySpritePerLevelArmy[2].arraySprite[infor.levelSprite].arraySpriteDeadPerLevel;
            arraySpriteRun = GameManager.Instance.arraySpritePerLevelArmy[2].arraySprite[infor.levelSprite].arraySpriteRunPerLevel;
            gameObject.layer = GameConfig.LAYER_PLAYER;
            transform.eulerAngles = new Vector3(0, 0, 0);
        }

        mSpeed = infor.baseSpeed;
        mType = type;
        mDamage = infor.baseDamage;
        mHealth = infor.baseHealth;
        mMana = infor.manaDead;
        gameObject.transform.position += new Vector3(0, 0.2f, 0);

        mRandomXPosition = Random.Range(0f, mMaxRandomXPosition);
        transform.position += new Vector3(0.0f, mRandomXPosition, 0);
        mSpriteRenderer.sortingOrder = 6 - (int)(mRandomXPosition * 10);
        // Kept for the low-health check in TakeDamage.
        mIsBoss = isBoss;
        if (isBoss)
        {
            transform.localScale = GameConfig.ScaleBoss;
            mDamage += infor.baseDamage;
            mHealth += infor.baseHealth * 10;
            mIsCanUseSkill = true;
        }
        else
        {
            mIsCanUseSkill = false;
            transform.localScale = Vector3.one;
        }
        mOrgPos = transform.position;
        gameObject.SetActive(true);
    }
    public override void Run()
    {
        transform.Translate(Vector3.right * Time.deltaTime * mSpeed * GameManager.Instance.gameSpeed);
        PlayAnimation(arraySpriteRun, true);
    }

    public override void Attack()
    {
        if (PlayAnimation(arraySpriteAttack,true))
        {
            mArmyTarget = GetTargetArmy();
            if (mArmyTarget != null)
            {
                mArmyTarget.TakeDamage(mDamage, TypeAttack.Physic,this);
            }
            else
            {
                SetState(runState);
            }
        }
    }
    void RemoveAllCollisionList()
    {
        GameManager.Instance.Remove(this);

    }
    public override bool SpecSkill()
    {
        int random = Random.Range(0, 100);
        if (random < armyInfor.baseShieldPercent)
            return true;
        return false;
    }

    public override void SetSpecSkill()
    {
        this.Shield();
    }

    /// <summary>
    /// Calls Shield on each active enemy, this boss included if it is in the list.
    /// </summary>
    public void BuffShieldAllEnemy()
    {
        foreach (Army enemy in GameManager.Instance.listEnemyActive)
        {
            enemy.Shield();
        }
    }
    public override bool TakeDamage(int damage,TypeAttack typeAttack, Army attacker = null)
    {
        // Percent cut in integer math: 100 physical damage with armor 20 becomes 80.
        if (typeAttack == TypeAttack.Magic)
        {
            damage = damage - ((armyInfor.resismagic * damage) / 100);
        }
        else
            {
            damage = damage - ((armyInfor.armor * damage) / 100);
            // Evolved: 25% of the cut physical damage (20 of 80) goes back to the attacker as
            // magic; on this path the attacker is dereferenced, so it must be non-null.
            if(GetEvolution() && attacker.currentState != null)
            {
                attacker.TakeDamage((int)(damage * 0.25f), TypeAttack.Magic);
            }
        }
        Blink();
        // Shield roll on every hit, with no health or existing-shield condition.
        if (SpecSkill())
        {
            this.Shield();
        }
        if(!base.TakeDamage(damage, typeAttack, null)) {
            return false;

        } 
        mHealth -= damage;

        // Checked after subtraction, so a hit that takes the boss from 250 to 150 fires the buff.
        if (mIsBoss && mHealth < 200 && mIsCanUseSkill)
        {
            mIsCanUseSkill = false;
            BuffShieldAllEnemy();
        }
        // Dies only once; a unit already dying falls to the else branch and returns false.
        if (mHealth <= 0 && currentState.GetTypeState() != State.Die)
        {
            SetState(dieState);
            return true;
        }
        else
        {
            // The bar scales by remaining over pre-hit health, e.g. 100 to 80 takes a full bar to
            // 0.8.
            healthBar.SetCurrentPercent(healthBar.GetPercent() * mHealth / (mHealth + damage));
            return false;
        }
    }
    void Update()
    {
        if (GameManager.Instance.gameState != GameState.Playing  &&   GameManager.Instance.gameState!=GameState.Tutorial )
        {
            return;
        }
        if (mIsBlinking)
        {
            Blinking();
        }
        if (currentState != null)
        {
            currentState.Tick();
        }
        // The effect list is null-checked before its effects are ticked.
        if (currentEffect != null)
        {
            for (int i = 0; i < currentEffect.Count; i++)
            {
                currentEffect[i].Tick();
            }
        }
    }
}
