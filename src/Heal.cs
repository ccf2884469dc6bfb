using UnityEngine;
using DG.Tweening;
using PathologicalGames;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Core.Easing;

/// <summary>
/// A short-lived pooled effect: it hits everything in its collision list once, healing its own side
/// and damaging the other, as its animation ends and it despawns.
/// </summary>
public class Heal : Army {

    public override void Init(OBJECT_TYPE type, Army_Infor infor, bool isBoss = false) {
        listArmyCollision.Clear();
        mTypeAttack = TypeAttack.Magic;
        mTypeArmy = TYPE_ARMY.EFFECT_THUNDER;
        mIndexFrame = 0;
        mSpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        gameObject.tag = "Arrow";
        mType = type;
        mDamage = infor.baseDamage;
        gameObject.SetActive(true);
        if (mType == OBJECT_TYPE.ENEMY) {
            gameObject.layer = GameConfig.LAYER_ENEMY;
        } else {
            gameObject.layer = GameConfig.LAYER_PLAYER;
        }
        arraySpriteAttack = GameManager.Instance.arraySpriteThunder.arraySprite[0].arraySpriteAttackPerLevel;
        CheckDistance();
    }

    void Update() {
        PlayAnimation(arraySpriteAttack, false);
    }

    void CollisionEnemy(Army other) {
        if (mIsSkill) {
            if (other.GetTypeArmy() == TYPE_ARMY.CASTLE) {
                return;
            }
        }
        other.TakeDamage(mDamage, mTypeAttack);
    }

    public override bool PlayAnimation(Sprite[] arraySprite, bool isActive) {    
        mTimeAnim += Time.deltaTime * GameManager.Instance.gameSpeed;
        // Frames advance every 0.1 scaled seconds.
        if (mTimeAnim > 0.1f) {
            // Once the last frame is reached with isActive false, the object returns to the pool,
            // so the animation plays through only once.
            if (mIndexFrame >= arraySprite.Length - 1) {
                mIndexFrame = 0;
                if (!isActive) {
                    // What the heal touched during its animation is hit as it ends.
                    CheckDistance();
                    gameObject.SetActive(false);
                    PoolManager.Pools["Pool"].Despawn(transform);
                    return false;
                }
            } else {
                mIndexFrame++;
            }
            mSpriteRenderer.sprite = arraySprite[mIndexFrame];
            mTimeAnim = 0; 
        }
        // Always returns false, so callers never see a finished cycle.
        return false;
    }

    /// <summary>
    /// The heal touches both sides, so every unit entering its range is listed for CheckDistance.
    /// </summary>
    public override void Collision(Collider2D other) {
        listArmyCollision.Add(other.GetComponent<Army>());
    }

    public override void SetOwner(Army owner) {
        mOwner = owner;
    }

    public void HealMyArmy(Army other) {
        if (mIsSkill) {
            if (other.GetTypeArmy() == TYPE_ARMY.CASTLE) {
                return;
            }
        }
        // Healing is a negated damage value sent through TakeDamage, so the target's own
        // TakeDamage decides how a negative amount is handled.
        other.TakeDamage(-mDamage, mTypeAttack);
    }

    public override void CheckDistance() {
        foreach (Army other in listArmyCollision) {
            // Units of the same object type as the effect are healed; all others take damage.
            if (other.GetObjectType() == mType) {
                HealMyArmy(other);
            } else {
                CollisionEnemy(other);
            }
        }
    }

}
