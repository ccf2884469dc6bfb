/*
 * Berserker unit for either side, driven each playing frame by its current state's Tick plus any
 * active effects. Init loads sprite set 12 by side and sprite level, places the unit one unit
 * below its side's spawn point, and raises stats by 25% when evolved. TakeDamage lets the base
 * class refuse a hit, then subtracts health and may trigger the berserk skill. A boss below 10000
 * health also rolls a shield and a stun that knocks back and hurts each unit in the active army
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Berserk : Army
{
    public Berserk()
    {
    }
    public override void Init(OBJECT_TYPE type, Army_Infor infor, bool isBoss = false)
    {
        mTypeArmy = TYPE_ARMY.BERSERKER;

        base.Init(type, infor, false);

        healthBar.SetCurrentPercent(1);

        mTypeAttack = TypeAttack.Physic;

        listArmyCollision.Clear();

        range.TurnOnRange();
        mIsBoss = isBoss;
        mSpriteRenderer = base.gameObject.GetComponent<SpriteRenderer>();
        if (type == OBJECT_TYPE.ENEMY)
        {

            gameObject.transform.position = GameManager.Instance.positionInitEnemy.transform.position;
            arraySpriteAttack = GameManager.Instance.arraySpritePerLevelEnemy[12].arraySprite[infor.levelSprite].arraySpriteAttackPerLevel;
            arraySpriteDead = GameManager.Instance.arraySpritePerLevelEnemy[12].arraySprite[infor.levelSprite].arraySpriteDeadPerLevel;
            arraySpriteRun = GameManager.Instance.arraySpritePerLevelEnemy[12].arraySprite[infor.levelSprite].arraySpriteRunPerLevel;
            gameObject.layer = GameConfig.LAYER_ENEMY;
            transform.eulerAngles = new Vector3(0, 180, 0);
        }
        else
        {
            gameObject.transform.position = GameManager.Instance.positionInitPlayer.transform.position;
            arraySpriteAttack = GameManager.Instance.arraySpritePerLevelArmy[12].arraySprite[infor.levelSprite].arraySpriteAttackPerLevel;
            arraySpriteDead = GameManager.Instance.arraySpritePerLevelArmy[12].arraySprite[infor.levelSprite].arraySpriteDeadPerLevel;
            arraySpriteRun = GameManager.Instance.arraySpritePerLevelArmy[12].arraySprite[infor.levelSprite].arraySpriteRunPerLevel;
            gameObject.layer = GameConfig.LAYER_PLAYER;
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
        mSpriteRenderer.sortingOrder = 5;
        // Berserkers stand one unit below the spawn point; mOrgPos records that final spot.
        transform.position -= new Vector3(0, 1, 0);
        mOrgPos = transform.position;
        mSpeed = infor.baseSpeed;
        mType = type;
        mDamage = infor.baseDamage;
        mHealth = infor.baseHealth;
        mMana = infor.manaDead;
        // When evolved, damage and health rise by 25%, truncated: 40 becomes 50 and 45 becomes 56.
        if (mIsEvolution == true)
        {
            mDamage += (int)(mDamage * 0.25f);
            mHealth += (int)(mHealth * 0.25f);
        }
        SetState(runState);
        gameObject.SetActive(true);
    }
    public override void Run()
    {
        transform.Translate(Vector3.right * Time.deltaTime * mSpeed * GameManager.Instance.gameSpeed);
        PlayAnimation(arraySpriteRun, true);
    }
    public override bool TakeDamage(int damge, TypeAttack typeAttack, Army attacker = null)
    {
        // The attacker is not passed to the base check; a false from base ends the call with
        // health unchanged.
        if(!base.TakeDamage(damge,typeAttack,null)) {
            return false;
        } 
        mHealth -= damge;

        Blink();
        // Boss only: while health is under 10000, each accepted hit rolls for a shield and,
        // separately, for the stun.
        if(mIsBoss && mHealth < 10000)
        {
            if (SpecialShield())
            {
                this.Shield();
            }
            if (SpecialSturn())
            {
                GameManager.Instance.bossAppearEffect.transform.position = new Vector2(transform.position.x - 1, transform.position.y + 1);
                GameManager.Instance.bossAppearEffect.SetActive(true);
                // Every listed army unit is pushed back by 1.5 and takes half this boss's damage
                // as magic; then each enemy's collision list is emptied.
                foreach (Army army in GameManager.Instance.listArmyActive)
                {
                    army.JumpBack(1.5f);
                    army.TakeDamage((int)(mDamage * 0.5f), TypeAttack.Magic);
                }

                foreach (Army enemy in GameManager.Instance.listEnemyActive)
                {
                    enemy.listArmyCollision.Clear();
                }
            }
        }
        // Each accepted hit rolls the berserk chance, armyInfor.baseBerserk out of 100.
        if (SpecSkill())
        {
            this.Berserk();
        }
        // Dies only once; if already in the die state, the call skips both branches and returns
        // true at the end.
        if (mHealth <= 0 && currentState.GetTypeState() != State.Die)
        {
            SetState(dieState);
            return true;
        }
        if (mHealth > 0)
        {
            // The bar scales by remaining over pre-hit health: from 1.0 with 100 health, a
            // 20-point hit leaves 80 and a bar of 0.8.
            healthBar.SetCurrentPercent(healthBar.GetPercent() * mHealth / (mHealth + damge));
            return false;
        }
        return true;
    }

    public override void Attack()
    {
        // Damage lands only when PlayAnimation returns true; with no target left the unit returns
        // to running.
        if (PlayAnimation(arraySpriteAttack,true))
        {
            mArmyTarget = GetTargetArmy();
            if (mArmyTarget != null)
            {
                mArmyTarget.TakeDamage(mDamage,TypeAttack.Physic,this);
            }
            else
            {
                SetState(runState);
            }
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
        if(currentEffect!= null)
        {
            for(int i =0;i<currentEffect.Count;i++)
            {
                currentEffect[i].Tick();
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
        if (random < armyInfor.baseBerserk)
            return true;
        return false;
    }

    /// <summary>
    /// Empty overrides: stun and knockback have no effect on a berserker.
    /// </summary>
    public override void Stun()
    {
    }

    public override void JumpBack(float timeValue)
    {
    }


    /// <summary>
    /// Uses &lt;=, so a percent p succeeds on p+1 of the 100 rolls from 0 to 99, while SpecSkill's
    /// &lt; gives p.
    /// </summary>
    public bool SpecialShield()
    {
        int random = Random.Range(0, 100);
        if (random <= armyInfor.baseShieldPercent )
            return true;
        return false;
    }
    public bool SpecialSturn()
    {
        int random = Random.Range(0, 100);
        if (random <= armyInfor.baseStunPercent)
            return true;
        return false;
    }

}
