/*
 * Runs a spell-casting unit that strikes with pooled thunder effects. Init places it at its side's
 * spawn x with y set to 0, adds boss bonuses and starts it running, and Update ticks its state and
 * effects during play or the tutorial. Each finished attack animation may first start a thunder
 * storm, a chain of bolts from InitOneThunder, which reschedules itself every half second. It then
 * drops one bolt for the current target. A boss also starts a storm whenever a hit leaves it at
 * 100 health or less.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class Magic : Army {
    /// <summary>
    /// Holds the thunder effect spawned last, by Attack or by a storm bolt. Each spawn overwrites
    /// it.
    /// </summary>
    Army mArmy;
    /// <summary>
    /// Counts the bolts of a storm. InitThunderStorm sets it back to 0.
    /// </summary>
    int mIndexThunder;
    void Update() {
        if (GameManager.Instance.gameState != GameState.Playing &&
            GameManager.Instance.gameState != GameState.Tutorial) {
            return;
        }
        if (mIsBlinking) {
            Blinking();
        }
        if (currentState != null) { currentState.Tick(); }
        if (currentEffect != null) {
            for (int i = 0; i < currentEffect.Count; i++) {
                currentEffect[i].Tick();
            }
        }

    }

    public override void Init(OBJECT_TYPE type, Army_Infor infor, bool isBoss = false) {
        mTypeArmy = TYPE_ARMY.MAGIC;
        base.Init(type, infor);
        healthBar.SetCurrentPercent(1);
        mTypeAttack = TypeAttack.Magic;
        listArmyCollision.Clear();
        mSpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        range.TurnOnRange();
        if (type == OBJECT_TYPE.ENEMY) {
            // The spawn point's y is replaced by 0, so both sides start from y 0 before the random
            // height is added.
            gameObject.transform.position = new Vector3(GameManager.Instance.positionInitEnemy.transform.position.x, 0, GameManager.Instance.positionInitEnemy.transform.position.z);
            this.arraySpriteAttack = GameManager.Instance.arraySpritePerLevelEnemy[4].arraySprite[infor.levelSprite].arraySpriteAttackPerLevel;
            this.arraySpriteDead = GameManager.Instance.arraySpritePerLevelEnemy[4].arraySprite[infor.levelSprite].arraySpriteDeadPerLevel;
            this.arraySpriteRun = GameManager.Instance.arraySpritePerLevelEnemy[4].arraySprite[infor.levelSprite].arraySpriteRunPerLevel;
            gameObject.layer = GameConfig.LAYER_ENEMY;
            this.transform.eulerAngles = new Vector3(0, 180, 0);
        } else {
            gameObject.transform.position = new Vector3(GameManager.Instance.positionInitPlayer.transform.position.x, 0, GameManager.Instance.positionInitPlayer.transform.position.z);
            this.arraySpriteAttack = GameManager.Instance.arraySpritePerLevelArmy[4].arraySprite[infor.levelSprite].arraySpriteAttackPerLevel;
            this.arraySpriteDead = GameManager.Instance.arraySpritePerLevelArmy[4].arraySprite[infor.levelSprite].arraySpriteDeadPerLevel;
            this.arraySpriteRun = GameManager.Instance.arraySpritePerLevelArmy[4].arraySprite[infor.levelSprite].arraySpriteRunPerLevel;
            gameObject.layer = GameConfig.LAYER_PLAYER;
            this.transform.eulerAngles = new Vector3(0, 0, 0);
        }
        mRandomXPosition = Random.Range(0f, mMaxRandomXPosition);
        this.transform.position += new Vector3(0, mRandomXPosition);
        mSpriteRenderer.sortingOrder = 6 - (int)(mRandomXPosition * 10);

        mSpeed = infor.baseSpeed;
        mType = type;
        mDamage = infor.baseDamage;
        mHealth = infor.baseHealth;
        mMana = infor.manaDead;
        mIsBoss = isBoss;
        // A boss gains 20% damage, truncated, and health of eleven times baseHealth. Base values
        // of 50 damage and 200 health give 60 and 2200.
        if (isBoss) {
            this.transform.localScale = GameConfig.ScaleBoss;
            mDamage += (int)(infor.baseDamage * 0.2f);
            mHealth += infor.baseHealth * 10;
        } else {
            this.transform.localScale = Vector3.one;
        }
        SetState(runState);
        mOrgPos = this.transform.position;
        gameObject.SetActive(true);
    }

    public override void Run() {
        this.transform.Translate(Vector3.right * Time.deltaTime * mSpeed * GameManager.Instance.gameSpeed);
        PlayAnimation(arraySpriteRun);
    }

    public override bool TakeDamage(int damage, TypeAttack typeAttack, Army attacker = null) {
        if (!base.TakeDamage(damage, typeAttack)) {
            return false;
        }
        Blink();
        if (typeAttack == TypeAttack.Magic) {
            damage -= armyInfor.resismagic * damage / 100;
        } else {
            damage -= armyInfor.armor * damage / 100;
        }
        mHealth -= damage;
        // Every hit that leaves a boss at 100 health or less starts a storm, including the hit
        // that kills it.
        if (mHealth <= 100 && mIsBoss) {
            Debug.Log("Init thunder storm in health < 200");
            InitThunderStorm();
        }
        if (mHealth <= 0 && currentState.GetTypeState() != State.Die) {
            SetState(dieState);
            return true;
        } else {
            healthBar.SetCurrentPercent(healthBar.GetPercent() * mHealth / (mHealth + damage));
        }
        return false;
    }

    public override void Attack() {
        if (PlayAnimation(arraySpriteAttack)) {
            // A boss rolls BossSpecSkill first. Otherwise a player-side evolved unit rolls
            // ThunderStorm, a 5 percent chance. A storm does not replace the single strike that
            // follows.
            if (mIsBoss && BossSpecSkill()) {
                InitThunderStorm();
            } else {
                if (mType == OBJECT_TYPE.MY_ARMY) {
                    if (mIsEvolution) {
                        if (ThunderStorm()) {
                            InitThunderStorm();
                        }
                    }
                }
            }
            if ((mArmyTarget = GetTargetArmy()) != null) {
                if (mType == OBJECT_TYPE.ENEMY) {
                    // Enemy bolts stay where the pool spawns them, while player bolts are moved
                    // onto the target.
                    mArmy = PoolManager.Pools["Pool"].Spawn(TYPE_ARMY.EFFECT_THUNDER.ToString()).GetComponent<Army>();
                } else {
                    mArmy = PoolManager.Pools["Pool"].Spawn(TYPE_ARMY.EFFECT_THUNDER_GANDAS.ToString()).GetComponent<Army>();
                    ((Component)mArmy).transform.position = mArmyTarget.transform.position;
                }
                SoundManager.Instance.PlaySfx(SoundType.Storm);
                mArmy.SetOwner(this);
                mArmy.Init(mType, armyInfor);

            } else {
                SetState(runState);
            }

        }
    }

    void InitThunderStorm() {
        SoundManager.Instance.PlaySfx(SoundType.Storm);
        mIndexThunder = 0;
        InitOneThunder();
    }

    void InitOneThunder() {
        float originY = GameManager.Instance.positionInitEnemy.transform.position.y;
        // Enemy bolts step 2 units left per bolt, from 2 out to 14. Player bolts step right by
        // index * 0.1 * a roll of 1 to 4, so bolt 3 with a roll of 2 lands 0.6 to the right. Every
        // bolt sits at the enemy spawn's height.
        mIndexThunder++;
        mArmy = PoolManager.Pools["Pool"].Spawn(TYPE_ARMY.EFFECT_THUNDER_GANDAS.ToString()).GetComponent<Army>();
        if (mType == OBJECT_TYPE.ENEMY) {
            mArmy.Init(OBJECT_TYPE.ENEMY, armyInfor);
            ((Component)mArmy).transform.position = new Vector3(this.transform.position.x - mIndexThunder * 2, originY);
        } else {
            // Player storm bolts are marked with SetSkill before Init.
            mArmy.SetSkill();
            mArmy.Init(OBJECT_TYPE.MY_ARMY, armyInfor);
            ((Component)mArmy).transform.position = new Vector3(this.transform.position.x + mIndexThunder * 0.1f * Random.Range(1, 5), originY);
        }
        ((Component)mArmy).GetComponent<Army>().CheckDistance();
        // Each bolt runs CheckDistance as soon as it is placed. Bolts 1 to 6 schedule the next
        // one, so bolt 7 ends the chain: seven bolts over three seconds of Invoke time.
        if (mIndexThunder <= 6) {
            this.Invoke("InitOneThunder", 0.5f);
        }
    }

    void RemoveAllCollisionList() {
        GameManager.Instance.Remove(this);
    }

    public override bool SpecSkill() {
        int rd = Random.Range(0, 100);
        // rd runs from 0 to 99, so a baseStunPercent of 20 passes on 20 values, a 20 percent
        // chance.
        if (rd < armyInfor.baseStunPercent) {
            return true;
        }
        return false;
    }

    bool ThunderStorm() {
        int rd = Random.Range(0, 100);
        // Passes on 5 of the 100 values from 0 to 99, a 5 percent chance.
        if (rd < 5) {
            return true;
        }
        return false;
    }
}
