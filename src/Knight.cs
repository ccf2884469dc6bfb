/*
 * Runs a melee unit that strikes every unit it touches at the same time. Init sets the spawn
 * point, sprites, layer, facing and frame time for its side, adds evolution and then boss bonuses,
 * and starts it running. During play or the tutorial, Update ticks its state and effects, and the
 * states call Run and Attack. Attack hits every unit in listArmyCollision when its animation
 * finishes. TakeDamage reduces each hit by armor or magic resistance.
 */
using System.Collections.Generic;
using UnityEngine;

public class Knight : Army
{

    public override void Init(OBJECT_TYPE type, Army_Infor infor, bool isBoss = false)
    {
        mTypeArmy = TYPE_ARMY.KNIGHT;
        base.Init(type, infor);
        healthBar.SetCurrentPercent(1);

        mTypeAttack = TypeAttack.Physic;
        listArmyCollision.Clear();
        mSpriteRenderer = gameObject.GetComponent<SpriteRenderer>(); range.TurnOnRange();

        if (type == OBJECT_TYPE.ENEMY)
        {
            gameObject.transform.position = GameManager.Instance.positionInitEnemy.transform.position;

            this.arraySpriteAttack = GameManager.Instance.arraySpritePerLevelEnemy[3].arraySprite[infor.levelSprite].arraySpriteAttackPerLevel;
            this.arraySpriteDead = GameManager.Instance.arraySpritePerLevelEnemy[3].arraySprite[infor.levelSprite].arraySpriteDeadPerLevel;
            this.arraySpriteRun = GameManager.Instance.arraySpritePerLevelEnemy[3].arraySprite[infor.levelSprite].arraySpriteRunPerLevel;
            gameObject.layer = GameConfig.LAYER_ENEMY;
            // Enemy knights use the shared frame time, while player knights use 0.05 seconds per
            // frame.
            mTimeAnimPerFrame = GameConfig.TIME_PER_FRAME;
            this.transform.eulerAngles = new Vector3(0, 180, 0);
        }
        else
        {
            gameObject.transform.position = GameManager.Instance.positionInitPlayer.transform.position;

            this.arraySpriteAttack = GameManager.Instance.arraySpritePerLevelArmy[3].arraySprite[infor.levelSprite].arraySpriteAttackPerLevel;
            this.arraySpriteDead = GameManager.Instance.arraySpritePerLevelArmy[3].arraySprite[infor.levelSprite].arraySpriteDeadPerLevel;
            this.arraySpriteRun = GameManager.Instance.arraySpritePerLevelArmy[3].arraySprite[infor.levelSprite].arraySpriteRunPerLevel;
            gameObject.layer = GameConfig.LAYER_PLAYER;
            this.transform.eulerAngles = Vector3.zero;
            mTimeAnimPerFrame = 0.05f;
        }
        mSpeed = infor.baseSpeed;
        mType = type;
        mDamage = infor.baseDamage;
        mHealth = infor.baseHealth;
        mMana = infor.manaDead;
        // Evolution applies before the boss bonus, so the boss adds unscaled base values. A
        // baseHealth of 100 gives 125, then 125 + 1000 = 1125 for an evolved boss.
        if (mIsEvolution)
        {
            mDamage += (int)(mDamage * 0.25f);
            mHealth += (int)(mHealth * 0.25f);
        }
        mRandomXPosition = Random.Range(0f, mMaxRandomXPosition);
        // Adds 0.3 plus a random height. The sorting order falls by one for each 0.1 of the random
        // part, so 0.25 gives 6 - 2 = 4.
        this.transform.position += new Vector3(0, 0.3f + mRandomXPosition);
        mSpriteRenderer.sortingOrder = 6 - (int)(mRandomXPosition * 10);
        
        if (isBoss)
        {
            this.transform.localScale = GameConfig.ScaleBoss;
            // Boss damage gains one extra baseDamage, which doubles it for a non-evolved knight.
            mDamage += infor.baseDamage;
            mHealth += infor.baseHealth * 10; 
        }
        else
        {
            this.transform.localScale = Vector3.one;
        }
        SetState(runState);
        mOrgPos = this.transform.position;
        gameObject.SetActive(true);
    }

    public override void Run()
    {
        this.transform.Translate(Vector3.right * Time.deltaTime * mSpeed * GameManager.Instance.gameSpeed);
        PlayAnimation(arraySpriteRun);
    }

    public override bool TakeDamage(int damage, TypeAttack typeAttack, Army attacker = null)
    {
        // The base check comes first, so only hits that pass it blink.
        if (!base.TakeDamage(damage, typeAttack))
        {
            return false;
        }
        if (typeAttack == TypeAttack.Magic)
        {
            damage -= armyInfor.resismagic * damage / 100;
        }
        else
        {
            // Integer math: a 40 point hit against armor 25 loses 40*25/100 = 10 and takes 30
            // health.
            damage -= armyInfor.armor * damage / 100;
        }
        mHealth -= damage;
        Blink();
        if (mHealth <= 0 && currentState.GetTypeState() != State.Die)
        {
            SetState(dieState);
            return true;
        }
        else
        {
            // Scales the bar by health after the hit over health before it.
            healthBar.SetCurrentPercent(healthBar.GetPercent() * mHealth / (mHealth + damage));
        }
        return false;
    }

    public override void Attack()
    {
        if (PlayAnimation(arraySpriteAttack))
        {
            // GetTargetArmy only decides whether to strike at all. When it returns null the knight
            // runs on; otherwise every listed unit is hit.
            if (GetTargetArmy() == null) {
                SetState(runState);
                return;
            }
            // A copy is walked, as a unit killed by a hit leaves listArmyCollision at once. On any
            // other error the catch calls Attack again; this second call only strikes if the
            // animation reports done once more.
            try {
                foreach (Army other in new List<Army>(listArmyCollision))
                {
                    other.TakeDamage(mDamage, mTypeAttack, this);

                }
            } catch (System.Exception) {
                Attack();
            }
        }

    }
    void Update()
    {
        if (GameManager.Instance.gameState != GameState.Playing &&
            GameManager.Instance.gameState != GameState.Tutorial)
        {
            return;
        }
        if (mIsBlinking)
        {
            Blinking();
        }
        if (currentState != null) { currentState.Tick(); }
        if (currentEffect != null)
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
}
