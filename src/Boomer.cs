/*
 * Bomber unit that walks toward the other side. When its attack animation returns true, it damages
 * every unit it is colliding with and then dies. Init runs base.Init, loads sprite set 3, sets the
 * frame time per side, and adds a random height with a matching sort order. A boss is scaled up
 * with double damage and eleven times health. TakeDamage cuts damage by magic resistance or armor
 * as a percentage before subtracting it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Boomer : Army
{

    public Boomer()
    {
    }
    public override void Init(OBJECT_TYPE type, Army_Infor infor, bool isBoss = false)
    {
        base.Init(type, infor, false);

        SetState(runState);

        healthBar.SetCurrentPercent(1);

        mTypeAttack = TypeAttack.Physic;

        listArmyCollision.Clear();

        mTypeArmy = TYPE_ARMY.BOMMER;
        mSpriteRenderer = gameObject.GetComponent<SpriteRenderer>();

        range.TurnOnRange();

        if (type == OBJECT_TYPE.ENEMY)
        {
            gameObject.transform.position = GameManager.Instance.positionInitEnemy.transform.position;
            arraySpriteAttack = GameManager.Instance.arraySpritePerLevelEnemy[3].arraySprite[infor.levelSprite].arraySpriteAttackPerLevel;
            arraySpriteDead = GameManager.Instance.arraySpritePerLevelEnemy[3].arraySprite[infor.levelSprite].arraySpriteDeadPerLevel;
            arraySpriteRun = GameManager.Instance.arraySpritePerLevelEnemy[3].arraySprite[infor.levelSprite].arraySpriteRunPerLevel;
            gameObject.layer = GameConfig.LAYER_ENEMY;
            // Enemy bombers use GameConfig.TIME_PER_FRAME per frame, player bombers 0.05 s.
            mTimeAnimPerFrame = GameConfig.TIME_PER_FRAME;
            transform.eulerAngles = new Vector3(0, 180, 0);
        }
        else
        {
            gameObject.transform.position = GameManager.Instance.positionInitPlayer.transform.position;
            arraySpriteAttack = GameManager.Instance.arraySpritePerLevelArmy[3].arraySprite[infor.levelSprite].arraySpriteAttackPerLevel;
            arraySpriteDead = GameManager.Instance.arraySpritePerLevelArmy[3].arraySprite[infor.levelSprite].arraySpriteDeadPerLevel;
            arraySpriteRun = GameManager.Instance.arraySpritePerLevelArmy[3].arraySprite[infor.levelSprite].arraySpriteRunPerLevel;
            gameObject.layer = GameConfig.LAYER_PLAYER;
            transform.eulerAngles = new Vector3(0, 0, 0);
            mTimeAnimPerFrame = 0.05f;
        }
        mSpeed = infor.baseSpeed;
        mType = type;
        mDamage = infor.baseDamage;
        mHealth = infor.baseHealth;
        mMana = infor.manaDead;
        // Random height in [0, mMaxRandomXPosition] on top of 0.3; higher units get a lower sort
        // order, e.g. 0.25 gives 6 - 2 = 4, so they draw behind lower ones.
        mRandomXPosition = Random.Range(0f, mMaxRandomXPosition);
        transform.position += new Vector3(0.0f, 0.3f + mRandomXPosition, 0);
        mSpriteRenderer.sortingOrder = 6 - (int)(mRandomXPosition * 10);
        // Boss: damage becomes twice the base and health eleven times, e.g. 100 health becomes
        // 1100.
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
        mOrgPos = transform.position;
        gameObject.SetActive(true);
    }

    private void Update()
    {
        if (GameManager.Instance.gameState != GameState.Playing && GameManager.Instance.gameState != GameState.Tutorial)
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
        // currentEffect is read with no null check here, so it must exist by the time Update runs.
        for (int i = 0; i < currentEffect.Count; i++)
        {
            currentEffect[i].Tick();
        }
    }

    public override void Run()
    {
        transform.Translate(Vector3.right * Time.deltaTime * mSpeed * GameManager.Instance.gameSpeed);
        PlayAnimation(arraySpriteRun);
    }

    /// <summary>
    /// The bomber blows itself up among what it touches: each takes its damage, then it dies.
    /// </summary>
    public override void Attack()
    {
        if (PlayAnimation(arraySpriteAttack))
        {
            // Loops over a copy, so changes to listArmyCollision during TakeDamage do not break
            // the loop; with an empty list the bomber still dies.
            foreach (Army other in new List<Army>(listArmyCollision))
            {
                other.TakeDamage(mDamage, mTypeAttack, this);
            }
            SetState(dieState);
        }
    }

    public override bool TakeDamage(int damage, TypeAttack typeAttack, Army attacker = null)
    {
        // The attacker is not passed to the base check; a false from base leaves health unchanged.
        if (!base.TakeDamage(damage, typeAttack))
        {
            return false;
        }
        // Percent cut in integer math, multiplied before divided: 100 damage with armor 20 becomes
        // 80; 7 with armor 30 becomes 7 - 210/100 = 5.
        damage -= (typeAttack == TypeAttack.Magic ? armyInfor.resismagic : armyInfor.armor) * damage / 100;
        mHealth -= damage;
        Blink();
        if (mHealth <= 0 && currentState.GetTypeState() != State.Die)
        {
            SetState(dieState);
            return true;
        }
        // The bar scales by remaining over pre-hit health, e.g. 80 left after a 20-point hit takes
        // a full bar to 0.8.
        healthBar.SetCurrentPercent(healthBar.GetPercent() * mHealth / (mHealth + damage));
        return false;
    }
}
