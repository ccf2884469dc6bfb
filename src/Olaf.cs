/*
 * Implements an army unit that walks forward, hits every unit in its collision list with physical
 * damage when an attack animation cycle finishes, and may turn berserk when hit. Init must run
 * first: it picks side-specific sprites, layer, facing and a random vertical offset, scales stats
 * for evolution or boss, records mOrgPos and starts in runState. Each frame Update ticks the
 * current state and every active effect while the game is Playing or in Tutorial. Damage reduces
 * health after armor or magic resistance and switches to dieState on the lethal hit.
 */
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;

public class Olaf : Army
{
    public override void Init(OBJECT_TYPE type, Army_Infor infor, bool isBoss = false)
    {
        mTypeArmy = TYPE_ARMY.OLAF;
        base.Init(type, infor);
        healthBar.SetCurrentPercent(1);
        mTypeAttack = TypeAttack.Physic;
        listArmyCollision.Clear();
        mSpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        range.TurnOnRange();
        if (type == OBJECT_TYPE.MY_ARMY)
        {
            gameObject.transform.position = GameManager.Instance.positionInitPlayer.transform.position;
            // Sprite sets come from slot 5 of the side's per-level tables, indexed by
            // infor.levelSprite.
            arraySpriteAttack = GameManager.Instance.arraySpritePerLevelArmy[5].arraySprite[infor.levelSprite].arraySpriteAttackPerLevel;
            arraySpriteDead = GameManager.Instance.arraySpritePerLevelArmy[5].arraySprite[infor.levelSprite].arraySpriteDeadPerLevel;
            arraySpriteRun = GameManager.Instance.arraySpritePerLevelArmy[5].arraySprite[infor.levelSprite].arraySpriteRunPerLevel;
            gameObject.layer = GameConfig.LAYER_PLAYER;
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            gameObject.transform.position = GameManager.Instance.positionInitEnemy.transform.position;
            arraySpriteAttack = GameManager.Instance.arraySpritePerLevelEnemy[5].arraySprite[infor.levelSprite].arraySpriteAttackPerLevel;
            arraySpriteDead = GameManager.Instance.arraySpritePerLevelEnemy[5].arraySprite[infor.levelSprite].arraySpriteDeadPerLevel;
            arraySpriteRun = GameManager.Instance.arraySpritePerLevelEnemy[5].arraySprite[infor.levelSprite].arraySpriteRunPerLevel;
            gameObject.layer = GameConfig.LAYER_ENEMY;
            // Enemies are turned 180 degrees about Y, so Translate(Vector3.right) in Run moves
            // them the opposite way across the field.
            transform.eulerAngles = new Vector3(0, 180, 0);
        }

        mRandomXPosition = UnityEngine.Random.Range(0, mMaxRandomXPosition);
        if (type == OBJECT_TYPE.MY_ARMY)
        {
            transform.position += new Vector3(0, mRandomXPosition, 0);
        }
        else
        {
            transform.position += new Vector3(0, 0.5f + mRandomXPosition, 0);
        }

        // Units placed higher draw behind lower ones: an offset of 0.25 gives order 6 - 2 = 4.
        mSpriteRenderer.sortingOrder = 6 - (int)(mRandomXPosition * 10);
        mSpeed = infor.baseSpeed;
        mType = type;
        mDamage = infor.baseDamage;
        mHealth = infor.baseHealth;
        mMana = infor.manaDead;
        // Evolution adds a truncated quarter, so 101 health becomes 126. A boss then adds half the
        // base damage and ten times the base health, so base 100 health becomes 125 + 1000 = 1125
        // when both apply.
        if (mIsEvolution)
        {
            mDamage += (int)(mDamage * 0.25f);
            mHealth += (int)(mHealth * 0.25f);
        }
        if (isBoss)
        {
            transform.localScale = GameConfig.ScaleBoss;
            mDamage += (int)(infor.baseDamage * 0.5f);
            mHealth += (infor.baseHealth * 10);
        }
        else
        {
            transform.localScale = Vector3.one;
        }


        SetState(runState);
        // mOrgPos is taken after the offset, so BlowUpState returns the unit to this height.
        mOrgPos = gameObject.transform.position;
        gameObject.SetActive(true);
    }

    public override void Run()
    {
        transform.Translate(Vector3.right * Time.deltaTime * mSpeed * GameManager.Instance.gameSpeed);
        PlayAnimation(arraySpriteRun, true);
    }

    public override bool TakeDamage(int damage, TypeAttack typeAttack, Army attacker = null) {
        // Damage applies only when the base check accepts the hit. The percent cut uses integer
        // division, so 50 damage against 20 armor leaves 50 - 1000/100 = 40.
        if(base.TakeDamage(damage,typeAttack))
        {
            if (typeAttack == TypeAttack.Magic)
            {
                damage -= (armyInfor.resismagic * damage / 100);
            }
            else
            {
                damage -= (armyInfor.armor * damage / 100);
            }

            mHealth -= damage;

            Blink();

            // Every accepted hit rolls the berserk chance, the lethal one included.
            if(SpecSkill())
            {
                this.Berserk();
            }

            // nếu máu <= 0 và hiện tại vẫn ở trạng thái đáng sống thì set trạng thái hiện tại là die
            if (mHealth <= 0 && currentState.GetTypeState() != State.Die)
            {
                SetState(dieState);

                // True is returned only for the hit that moves the unit into dieState; later hits
                // while it is already dying return false.
                return true;
            }

            // The bar is scaled by health after the hit over health before it: at 100% with 100
            // health, a 50-point hit leaves 50/100, so 50%.
            healthBar.SetCurrentPercent(healthBar.GetPercent() * mHealth / (mHealth + damage));
        }

        return false;
    }

    public override void Attack() {
        if (PlayAnimation(arraySpriteAttack, true))
        {
            //Kiểm tra xem còn mục tiêu không, nếu không thì chạy
            if (GetTargetArmy() == null)
            {
                SetState(runState);
                return;
            }

            //nếu có thì repeat
            try
            {
                // Every unit in the collision list takes the full damage, not only the target
                // returned by GetTargetArmy.
                foreach (Army _Army in listArmyCollision)
                {
                    _Army.TakeDamage(mDamage, mTypeAttack, this);
                }
            }
            catch (System.Exception)
            {
                // On any exception the whole attack runs again from the start.
                Attack();
            }
        }
    }

    private void Update()
    {
        // Nothing moves or ticks outside the Playing and Tutorial states.
        if (GameManager.Instance.gameState != GameState.Playing && GameManager.Instance.gameState != GameState.Tutorial) return;

        if (mIsBlinking) Blinking();

        if (currentState != null) currentState.Tick();

        if (currentEffect != null)
        {
            for (int i = 0; i < currentEffect.Count; i++)
            {
                currentEffect[i].Tick();
            }
        }
    }

    private void RemoveAllCollisionList()
    {
        GameManager.Instance.Remove(this);
    }

    public override bool SpecSkill() {
        int value = UnityEngine.Random.Range(0, 100);
        // Random.Range(0, 100) yields 0 to 99, so baseBerserk is a percent chance: 30 gives 30%, 0
        // never fires and 100 or more always does.
        if (value < armyInfor.baseBerserk)
        {
            return true;
        }

        return false;
    }
}
