/*
 * Implements a melee unit that walks forward and strikes every unit in its collision list with
 * physical damage each time an attack animation cycle completes. Init chooses side-specific
 * sprites and layer, offsets the unit vertically, applies the evolution bonus and starts in
 * runState; Update then ticks state and effects while playing. One special roll per swing decides
 * whether struck non-castle units are knocked back and whether the collision list is cut down
 * afterwards. The same roll, made for each hit taken, can also trigger berserk.
 */
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;

public class Paladin : Army
{
    public override void Init(OBJECT_TYPE type, Army_Infor infor, bool isBoss = false)
    {
        // The type tag is GuanYu; sprites come from slot 10 of the per-level tables.
        mTypeArmy = TYPE_ARMY.GuanYu;
        base.Init(type, infor);
        healthBar.SetCurrentPercent(1);
        mTypeAttack = TypeAttack.Physic;
        mSpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        // flipX mirrors the sprite on top of the side's Y rotation.
        mSpriteRenderer.flipX = true;
        range.TurnOnRange();

        if (type == OBJECT_TYPE.MY_ARMY)
        {
            gameObject.transform.position = GameManager.Instance.positionInitPlayer.transform.position;
            arraySpriteAttack = GameManager.Instance.arraySpritePerLevelArmy[10].arraySprite[infor.levelSprite].arraySpriteAttackPerLevel;
            arraySpriteDead = GameManager.Instance.arraySpritePerLevelArmy[10].arraySprite[infor.levelSprite].arraySpriteDeadPerLevel;
            arraySpriteRun = GameManager.Instance.arraySpritePerLevelArmy[10].arraySprite[infor.levelSprite].arraySpriteRunPerLevel;
            gameObject.layer = GameConfig.LAYER_PLAYER;
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            gameObject.transform.position = GameManager.Instance.positionInitEnemy.transform.position;
            arraySpriteAttack = GameManager.Instance.arraySpritePerLevelEnemy[10].arraySprite[infor.levelSprite].arraySpriteAttackPerLevel;
            arraySpriteDead = GameManager.Instance.arraySpritePerLevelEnemy[10].arraySprite[infor.levelSprite].arraySpriteDeadPerLevel;
            arraySpriteRun = GameManager.Instance.arraySpritePerLevelEnemy[10].arraySprite[infor.levelSprite].arraySpriteRunPerLevel;
            gameObject.layer = GameConfig.LAYER_ENEMY;
            transform.eulerAngles = new Vector3(0, 180, 0);
        }

        mRandomXPosition = UnityEngine.Random.Range(0, mMaxRandomXPosition);
        // Both sides get the same 0.6 lift plus the random offset, and sortingOrder then draws
        // higher units behind: an offset of 0.3 gives order 3.
        transform.position += new Vector3(0, 0.6f + mRandomXPosition, 0);
        mSpriteRenderer.sortingOrder = 6 - (int)(mRandomXPosition * 10);
        mSpeed = infor.baseSpeed;
        mType = type;
        mDamage = infor.baseDamage;
        mHealth = infor.baseHealth;
        mMana = infor.manaDead;
        // Evolution adds a truncated quarter, so 150 damage becomes 187; isBoss is not read, so no
        // boss scaling is applied.
        if (mIsEvolution)
        {
            mDamage += (int)(mDamage * 0.25f);
            mHealth += (int)(mHealth * 0.25f);
        }

        SetState(runState);
        // mOrgPos is the spawn position after the offset, the height BlowUpState returns to.
        mOrgPos = gameObject.transform.position;
        gameObject.SetActive(true);
    }

    public override void Run()
    {
        transform.Translate(Vector3.right * Time.deltaTime * mSpeed * GameManager.Instance.gameSpeed);

        PlayAnimation(arraySpriteRun, true);
    }

    public override bool TakeDamage(int damage, TypeAttack typeAttack, Army attacker = null) {
        // Armor or magic resistance is a percent cut with integer division: 30 damage against 25
        // resistance loses 750/100 = 7, leaving 23.
        if (base.TakeDamage(damage, typeAttack))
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

            // Each accepted hit rolls SpecSkill, the same percent chance used for the knockback
            // swing, and a success applies Berserk.
            if (SpecSkill())
            {
                this.Berserk();
            }

            // nếu máu <= 0 và hiện tại vẫn ở trạng thái đáng sống thì set trạng thái hiện tại là die
            if (mHealth <= 0 && currentState.GetTypeState() != State.Die)
            {
                SetState(dieState);

                // Only the hit that starts dieState returns true.
                return true;
            }

            // The bar drops by damage over the health before the hit, e.g. at 100% with 50 left
            // after 50 damage it drops to 50%.
            healthBar.SetCurrentPercent(healthBar.GetPercent() - (healthBar.GetPercent() * ((damage * 1f) / (mHealth + damage))));
        }

        return false;
        
    }

    private void Update()
    {
        // Updates stop outside Playing and Tutorial, which freezes movement, state timers and
        // effect timers.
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

    public override void Attack() {
        if (PlayAnimation(arraySpriteAttack, true))
        {
            //Kiểm tra xem còn mục tiêu không, nếu không thì chạy
            if (GetTargetArmy() == null)
            {
                SetState(runState);
                return;
            }

            // The roll is made once per swing, so every unit struck in that swing shares the same
            // outcome.
            bool isSpecSkill = SpecSkill();
            //nếu có thì repeat
            try
            {
                // A copy is walked, as a unit killed by a hit leaves listArmyCollision at once.
                foreach (Army _Army in new List<Army>(listArmyCollision))
                {
                    // Castles are never knocked back, but they still take damage.
                    if (isSpecSkill && _Army.GetTypeArmy() != TYPE_ARMY.CASTLE)
                        _Army.JumpBack(0.7f);

                    _Army.TakeDamage(mDamage, mTypeAttack, this);
                }
            }
            catch (System.Exception)
            {
                // Any other error restarts the attack, and that runs a fresh special roll.
                Attack();
            }


            // After a special swing the list keeps only the opposing castle if it was being hit
            // and is otherwise emptied, so knocked-back units are dropped from the list.
            if(isSpecSkill)
            {
                if (mType == OBJECT_TYPE.MY_ARMY)
                {
                    // A player paladin checks for the enemy castle and an enemy paladin for the
                    // player castle; both are read through GetComponent<Army>.
                    if (listArmyCollision.Contains(GameManager.Instance.castleEnemy.GetComponent<Army>()))
                    {
                        listArmyCollision.Clear();
                        listArmyCollision.Add(GameManager.Instance.castleEnemy.GetComponent<Army>());
                    }
                    else
                    {
                        listArmyCollision.Clear();
                    }
                }
                else
                {
                    if (listArmyCollision.Contains(GameManager.Instance.castle.GetComponent<Army>()))
                    {
                        listArmyCollision.Clear();
                        listArmyCollision.Add(GameManager.Instance.castle.GetComponent<Army>());
                    }
                    else
                    {
                        listArmyCollision.Clear();
                    }
                }
            }
        }
    }

    private void RemoveAllCollisionList()
    {
        GameManager.Instance.Remove(this);
    }

    public override bool SpecSkill() {
        int value = UnityEngine.Random.Range(0, 100);
        // Random.Range(0, 100) gives 0 to 99, so baseBerserk works as a percent: 20 means a
        // one-in-five chance.
        if (value < armyInfor.baseBerserk)
        {
            return true;
        }

        return false;
    }
}
