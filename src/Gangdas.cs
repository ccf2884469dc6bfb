/*
 * Drives a unit that casts magic and can be spawned for either side. Init puts it at that side's
 * spawn point with that side's sprites, layer and facing, and then starts it in the run state.
 * During play or the tutorial, Update ticks the current state and every active effect, and the
 * states call Run and Attack. Attack launches a pooled tornado and then waits timeDelay before the
 * next cast. TakeDamage reduces each hit by armor or magic resistance before lowering health.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class Gangdas : Army {
    /// <summary>
    /// Seconds to wait after each tornado, counted in frame time scaled by gameSpeed.
    /// </summary>
    public float timeDelay;
    /// <summary>
    /// True from a tornado cast until mTimeDelay passes timeDelay.
    /// </summary>
    bool mIsDelay;
    float mTimeDelay;

    private void Update() {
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
        mTypeArmy = TYPE_ARMY.GANGDAS;
        base.Init(type, infor);
        healthBar.SetCurrentPercent(1);
        mTypeAttack = TypeAttack.Magic;
        listArmyCollision.Clear();
        mSpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        range.TurnOnRange();
        if (type == OBJECT_TYPE.ENEMY) {
            gameObject.transform.position = GameManager.Instance.positionInitEnemy.transform.position;
            this.arraySpriteAttack = GameManager.Instance.arraySpritePerLevelEnemy[17].arraySprite[infor.levelSprite].arraySpriteAttackPerLevel;
            this.arraySpriteDead = GameManager.Instance.arraySpritePerLevelEnemy[17].arraySprite[infor.levelSprite].arraySpriteDeadPerLevel;
            this.arraySpriteRun = GameManager.Instance.arraySpritePerLevelEnemy[17].arraySprite[infor.levelSprite].arraySpriteRunPerLevel;
            gameObject.layer = GameConfig.LAYER_ENEMY;
            this.transform.eulerAngles = new Vector3(0, 180, 0);
        } else {
            gameObject.transform.position = GameManager.Instance.positionInitPlayer.transform.position;
            this.arraySpriteAttack = GameManager.Instance.arraySpritePerLevelArmy[17].arraySprite[infor.levelSprite].arraySpriteAttackPerLevel;
            this.arraySpriteDead = GameManager.Instance.arraySpritePerLevelArmy[17].arraySprite[infor.levelSprite].arraySpriteDeadPerLevel;
            this.arraySpriteRun = GameManager.Instance.arraySpritePerLevelArmy[17].arraySprite[infor.levelSprite].arraySpriteRunPerLevel;
            gameObject.layer = GameConfig.LAYER_PLAYER;
            this.transform.eulerAngles = Vector3.zero;
        }
        // The random offset raises the unit and lowers its sorting order, so units placed higher
        // are drawn behind. An offset of 0.23 gives order 5 - 2 = 3.
        mRandomXPosition = Random.Range(0f, mMaxRandomXPosition);
        this.transform.position += new Vector3(0, 0.6f + mRandomXPosition);
        mSpriteRenderer.sortingOrder = 5 - (int)(mRandomXPosition * 10);
        mOrgPos = this.transform.position;
        mSpeed = infor.baseSpeed;
        mType = type;
        mDamage = infor.baseDamage;
        mHealth = infor.baseHealth;
        mMana = infor.manaDead;
        // Health ends at five times baseHealth, so 100 becomes 500.
        mHealth += infor.baseHealth * 4;
        SetState(runState);
        gameObject.SetActive(true);
    }

    public override void Run() {
        // Translate moves in local space, so the 180 degree turn given to enemies makes the same
        // call walk them the other way.
        this.transform.Translate(Vector3.right * Time.deltaTime * mSpeed * GameManager.Instance.gameSpeed);
        PlayAnimation(arraySpriteRun);
    }

    public override bool TakeDamage(int damage, TypeAttack typeAttack, Army attacker = null) {
        // Blinks on every hit, even one the base check turns away.
        Blink();
        if (!base.TakeDamage(damage, typeAttack)) {
            return false;
        }
        if (typeAttack == TypeAttack.Magic) {
            // Integer math: a 50 point physical hit against armor 20 loses 50*20/100 = 10 and
            // takes 40 health.
            damage -= armyInfor.resismagic * damage / 100;
        } else {
            damage -= armyInfor.armor * damage / 100;
        }
        mHealth -= damage;
        if (mHealth <= 0 && currentState.GetTypeState() != State.Die) {
            SetState(dieState);
            return true;
        } else {
            // Scales the bar by health after the hit over health before it. A full bar with 400
            // left after 100 damage gives 400/500 = 0.8.
            healthBar.SetCurrentPercent(healthBar.GetPercent() * mHealth / (mHealth + damage));
        }
        return false;
    }

    public override void Attack() {
        // While waiting, only the timer moves and the attack animation is paused. The first call
        // after the wait plays it again.
        if (mIsDelay) {
            mTimeDelay += Time.deltaTime * GameManager.Instance.gameSpeed;
            if (mTimeDelay > timeDelay) {
                mIsDelay = false;
                mTimeDelay = 0;
            }
        } else

        if (PlayAnimation(arraySpriteAttack)) {
            SoundManager.Instance.PlaySfx(SoundType.Tornado);
            mArmyTarget = GetTargetArmy();
            if (mArmyTarget == null) {
                SetState(runState);
                return;
            }
            TernadoControl army = PoolManager.Pools["Pool"].Spawn(TYPE_ARMY.TERNADO.ToString()).GetComponent<TernadoControl>();
            army.Init(transform.position, mType, mDamage);
            mIsDelay = true;
            mTimeDelay = 0;
        }
        // Checked on every call, waiting or not, so the unit goes back to running once nothing is
        // in contact.
        if (listArmyCollision.Count == 0) {
            SetState(runState);
        }
    }

    void RemoveAllCollisionList() {
        GameManager.Instance.Remove(this);
    }

    public override bool SpecSkill() {
        int rd = Random.Range(0, 100);
        // rd runs from 0 to 99, so a baseStunPercent of 15 passes on 15 values, a 15 percent
        // chance. At 0 it never passes, and at 100 or more it always does.
        if (rd < armyInfor.baseStunPercent) {
            return true;
        }
        return false;
    }
}
