/*
 * Implements a magic unit that scans for a target with CheckInRange while running and, when an
 * attack animation cycle finishes, either heals an ally or damages a foe. Init must run first to
 * choose sprites, layer and offset and to start in runState; Update then ticks the state and
 * effects only during Playing or Tutorial. Targets found by CheckInRange are appended to
 * listArmyCollision, and Attack reads the chosen one back through GetTargetArmy. Incoming damage
 * is applied directly, without armor, resistance or the base check, and a negative amount raises
 * health.
 */
using System.Collections.Generic;
using UnityEngine;

public class Priest : Army
{
    private Army mArmy;

    private void Update()
    {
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

    public override void Init(OBJECT_TYPE type, Army_Infor infor, bool isBoss = false)
    {
        // Sprites come from slot 7 of the per-level tables. Unlike the melee units, no range is
        // turned on and no evolution or boss scaling is applied.
        mTypeArmy = TYPE_ARMY.PRIEST;
        base.Init(type, infor);
        healthBar.SetCurrentPercent(1);
        mTypeAttack = TypeAttack.Magic;
        listArmyCollision.Clear();
        mSpriteRenderer = gameObject.GetComponent<SpriteRenderer>();

        if (type == OBJECT_TYPE.MY_ARMY)
        {
            gameObject.transform.position = GameManager.Instance.positionInitPlayer.transform.position;
            arraySpriteAttack = GameManager.Instance.arraySpritePerLevelArmy[7].arraySprite[infor.levelSprite].arraySpriteAttackPerLevel;
            arraySpriteDead = GameManager.Instance.arraySpritePerLevelArmy[7].arraySprite[infor.levelSprite].arraySpriteDeadPerLevel;
            arraySpriteRun = GameManager.Instance.arraySpritePerLevelArmy[7].arraySprite[infor.levelSprite].arraySpriteRunPerLevel;
            // Only enemies are rotated here; the player branch leaves eulerAngles unchanged.
            gameObject.layer = GameConfig.LAYER_PLAYER;
        }
        else
        {
            gameObject.transform.position = GameManager.Instance.positionInitEnemy.transform.position;
            arraySpriteAttack = GameManager.Instance.arraySpritePerLevelEnemy[7].arraySprite[infor.levelSprite].arraySpriteAttackPerLevel;
            arraySpriteDead = GameManager.Instance.arraySpritePerLevelEnemy[7].arraySprite[infor.levelSprite].arraySpriteDeadPerLevel;
            arraySpriteRun = GameManager.Instance.arraySpritePerLevelEnemy[7].arraySprite[infor.levelSprite].arraySpriteRunPerLevel;
            gameObject.layer = GameConfig.LAYER_ENEMY;
            transform.eulerAngles = new Vector3(0, 180, 0);
        }

        mRandomXPosition = UnityEngine.Random.Range(0, mMaxRandomXPosition);
        transform.position += new Vector3(0, 0.6f + mRandomXPosition, 0);
        // Sorting starts from 5 rather than 6, so at the same offset a priest draws one step
        // behind the melee units.
        mSpriteRenderer.sortingOrder = 5 - (int)(mRandomXPosition * 10);
        mSpeed = infor.baseSpeed;
        mType = type;
        mDamage = infor.baseDamage;
        mHealth = infor.baseHealth;
        mMana = infor.manaDead;
        SetState(runState);
        gameObject.SetActive(true);
    }

    public override void Run()
    {
        transform.Translate(Vector3.right * Time.deltaTime * mSpeed * GameManager.Instance.gameSpeed);
        // The scan runs every frame while running, before the run animation advances.
        CheckInRange();
        PlayAnimation(arraySpriteRun, true);
    }

    public override bool TakeDamage(int damge, TypeAttack typeAttack, Army attacker = null)
    {
        // A heal arrives as negative damage: -30 at 50 health gives 80.
        mHealth -= damge;

        // nếu máu <= 0 và hiện tại vẫn ở trạng thái đáng sống thì set trạng thái hiện tại là die
        if (mHealth <= 0 && currentState.GetTypeState() != State.Die)
        {
            SetState(dieState);

            return true;
        }

        // The bar moves by the same ratio in both directions: at 50% with 50 health, a -30 heal
        // gives 0.5 - 0.5 * (-30 / 50) = 0.8.
        healthBar.SetCurrentPercent(healthBar.GetPercent() - (healthBar.GetPercent() * ((damge * 1f) / (mHealth + damge))));

        return false;
    }

    public override void Attack()
    {
        if (PlayAnimation(arraySpriteAttack, true))
        {
            // mArmyTarget keeps the chosen target for the side check below.
            if ((mArmyTarget = GetTargetArmy()) == null)
            {
                SetState(runState);
                return;
            }
            // An ally that CheckInRange chose is healed, a negative hit as Heal gives; a foe takes magic damage.
            mArmyTarget.TakeDamage(mArmyTarget.GetObjectType() == mType ? -mDamage : mDamage, mTypeAttack, this);
        }
    }

    private void CheckInRange()
    {
        // An enemy priest looks first among its own side for a non-priest ally ahead of it, then
        // for any player unit, then for the player castle. The first match is taken and the scan
        // ends.
        if (mType != OBJECT_TYPE.MY_ARMY)
        {
            foreach (Army army in GameManager.Instance.listEnemyActive)
            {
                // Enemies move toward smaller x, so an ally with a smaller x is in front.
                if (transform.position.x > army.transform.position.x)
                {
                    if ((transform.position - army.transform.position).magnitude < GameConfig.DISTANCE_IN_RANGE)
                    {
                        // Resetting mIndexFrame restarts the animation from its first frame once a
                        // target is found.
                        mIndexFrame = 0;
                        // Priests are skipped, so priests never heal each other; the distance here
                        // is measured in full 2D, not only along x.
                        if (army.GetTypeArmy() != TYPE_ARMY.PRIEST)
                        {
                            listArmyCollision.Add(army);
                            army.AddAttackList(this);
                            return;
                        }
                    }
                }
            }

            foreach (Army army in GameManager.Instance.listArmyActive)
            {
                // Player units are matched by full distance in any direction, not only ahead.
                if ((transform.position - army.transform.position).magnitude < GameConfig.DISTANCE_IN_RANGE)
                {
                    mIndexFrame = 0;
                    listArmyCollision.Add(army);
                    army.AddAttackList(this);
                    return;
                }
            }

            if ((transform.position - GameManager.Instance.castle.transform.position).magnitude < GameConfig.DISTANCE_IN_RANGE)
            {
                // The castle is added without calling AddAttackList.
                listArmyCollision.Add(GameManager.Instance.castle);
                mIndexFrame = 0;
                return;
            }
        }
        else
        {
            // A player priest takes no target while any player unit stands ahead of it within
            // range along x; otherwise the only target it can take is the enemy castle.
            foreach(Army army in GameManager.Instance.listArmyActive)
            {
                if (army.transform.position.x > this.transform.position.x)
                {
                    if ((army.transform.position.x - this.transform.position.x) < GameConfig.DISTANCE_IN_RANGE)
                    {
                        return;
                    }
                }
            }

            foreach (Army army in GameManager.Instance.listEnemyActive)
            {
            }

            if ((transform.position - GameManager.Instance.castleEnemy.transform.position).magnitude < GameConfig.DISTANCE_IN_RANGE)
            {
                listArmyCollision.Add(GameManager.Instance.castleEnemy);
                mIndexFrame = 0;
                return;
            }
        }
    }

    private void RemoveAllCollisionList()
    {
        GameManager.Instance.Remove(this);
    }
}
