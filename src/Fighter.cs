/*
 * Fighter unit for either side, using sprite set 2, with a random extra height and a shield effect
 * drawn one sort step above its body. While running it moves right in local space. Each time the
 * attack animation returns true it hits the target from GetTargetArmy, and it goes back to running
 * when none is left. On every hit it may raise a shield before the base class accepts or refuses
 * the damage; accepted damage is subtracted in full, with no armor cut.
 */
using System.Collections.Generic;
using UnityEngine;

public class Fighter : Army
{
    public GameObject effectArmor;
    /// <summary>
    /// Its sortingOrder is kept one above the body's in Init.
    /// </summary>
    public SpriteRenderer effectShield;
    public Fighter()
    {
    }
    public override void Init(OBJECT_TYPE type, Army_Infor infor, bool isBoss = false)
    {
        mTypeArmy = TYPE_ARMY.FIGHTER;

        base.Init(type, infor, false);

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
        // Fighters sit 0.2 units above the spawn point, plus a random extra height.
        gameObject.transform.position += new Vector3(0, 0.2f, 0);

        mRandomXPosition = Random.Range(0f, mMaxRandomXPosition);
        transform.position += new Vector3(0.0f, mRandomXPosition, 0);
        // E.g. a random height of 0.32 gives body order 6 - 3 = 3 and shield order 4.
        mSpriteRenderer.sortingOrder = 6 - (int)(mRandomXPosition * 10);
        effectShield.sortingOrder = +1 + mSpriteRenderer.sortingOrder;
        if (isBoss)
        {
            transform.localScale = GameConfig.ScaleBoss;
            mDamage += infor.baseDamage;
            mHealth += infor.baseHealth * 10;
        }
        else
        {
            transform.localScale = Vector3.one;
        }
        SetState(runState);
        mOrgPos = transform.position;
        gameObject.SetActive(true);
    }
    public override void Run()
    {
        transform.Translate(Vector3.right * Time.deltaTime * mSpeed * GameManager.Instance.gameSpeed);
        PlayAnimation(arraySpriteRun, true);
    }
    public override bool TakeDamage(int damge,TypeAttack typeAttack, Army attacker = null)
    {

        Blink();
        // Rolled before base.TakeDamage, and only with no active shield (mShield <= 0) and more
        // than 50 health.
        if (SpecSkill() && mShield <= 0 && mHealth>50)
        {
            this.Shield();
        }
        // A false from base stops here with health unchanged.
        if(!base.TakeDamage(damge,typeAttack,null)) {
            Debug.Log("Return false in shield base");
            return false;

        } 
        // Full damage is taken; armor and magic resistance are not applied here.
        mHealth -= damge;

        if (mHealth <= 0 && currentState.GetTypeState() != State.Die)
        {
            SetState(dieState);
            return true;
        }
        else
        {
            // The bar scales by remaining over pre-hit health, so from 1.0 a drop from 100 to 75
            // leaves 0.75.
            healthBar.SetCurrentPercent(healthBar.GetPercent() * mHealth / (mHealth + damge));
            return false;
        }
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
        if ( currentEffect.Count != 0)
        {
            for (int i = 0; i < currentEffect.Count; i++)
            {
                currentEffect[i].Tick(); 
            }
        }
    }
    void RemoveAllCollisionList()
    {
        GameManager.Instance.Remove(this);
    }

    /// <summary>
    /// The chance is baseShieldPercent out of 100 with a strict &lt;, so a percent of 0 never
    /// fires.
    /// </summary>
    public override bool SpecSkill()
    {
        int random = Random.Range(0, 100);
        if (random < armyInfor.baseShieldPercent )
            return true;
        return false;
    }

    /// <summary>
    /// Raises the shield directly, with no roll.
    /// </summary>
    public override void SetSpecSkill()
    {
        this.Shield();
    }
}
