/*
 * Plays a one-shot lightning animation where the object already stands and, when the last frame is
 * reached, hits every unit in its listArmyCollision with magic damage before returning to the
 * pool. Init picks the layer and sprite set by side and by mIsSkill, so mIsSkill must be set
 * before Init; Update clears it after the hits land. Frames are drawn into the public spriteRender
 * rather than into the component fetched in Init.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class Thunder_GangDas : Army
{
    public SpriteRenderer spriteRender;

    public override void Init(OBJECT_TYPE type, Army_Infor infor, bool isBoss = false)
    {
        listArmyCollision.Clear();
        mTimeAnimPerFrame = 0.2f;
        mTypeAttack = TypeAttack.Magic;
        mTypeArmy = TYPE_ARMY.EFFECT_THUNDER_GANDAS;
        mIndexFrame = 0;
        mSpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        gameObject.tag = "Arrow";
        mType = type;
        mDamage = infor.baseDamage;
        gameObject.SetActive(true);
        if (mType == OBJECT_TYPE.MY_ARMY)
        {
            gameObject.layer = GameConfig.LAYER_PLAYER;
            if(mIsSkill)
            {
                // A player skill strike keeps 30% of the damage, so 100 becomes 100 - 70 = 30.
                // Plain player strikes use sprite set 1 and enemy strikes set 2.
                mDamage -= (int)(mDamage * 0.7f);
                arraySpriteAttack = GameManager.Instance.arraySpriteThunder.arraySprite[3].arraySpriteAttackPerLevel;
            }
            else
            {
                arraySpriteAttack = GameManager.Instance.arraySpriteThunder.arraySprite[1].arraySpriteAttackPerLevel;
            }
        }
        else
        {
            gameObject.layer = GameConfig.LAYER_ENEMY;
            arraySpriteAttack = GameManager.Instance.arraySpriteThunder.arraySprite[2].arraySpriteAttackPerLevel;
        }
    }

    private void Update()
    {
        if (PlayAnimation(arraySpriteAttack, false))
        {
            CheckDistance();
            // A skill strike keeps mIsSkill through its hits; it is cleared here for the next use.
            mIsSkill = false;
            PoolManager.Pools["Pool"].Despawn(transform);
            gameObject.SetActive(false);
        }
    }

    private void CollisionEnemy(Army other)
    {
        // Skill strikes never hurt castles; other targets may be stunned by the owner's SpecSkill
        // roll before taking magic damage.
        if(mIsSkill && other.GetTypeArmy() == TYPE_ARMY.CASTLE)
        {
            return;
        }
        if (mOwner != null && mOwner.SpecSkill())
        {
            other.Stun();
        }
        other.TakeDamage(mDamage, mTypeAttack);
    }

    public override bool PlayAnimation(Sprite[] arraySprite, bool isActive)
    {
        mTimeAnim += Time.deltaTime * GameManager.Instance.gameSpeed;
        // Frames advance every 0.2 s of scaled time. With 5 sprites, frames 1 to 4 are shown and
        // the next step returns true, about 1 s in at gameSpeed 1, with the index reset to 0.
        // isActive is not read, so the animation never loops here.
        if (mTimeAnim > mTimeAnimPerFrame)
        {
            if (mIndexFrame >= arraySprite.Length - 1)
            {
                mIndexFrame = 0;
                return true;
            }
            mIndexFrame++;
            spriteRender.sprite = arraySprite[mIndexFrame];
            mTimeAnim = 0;
        }

        return false;
    }

    public override void SetOwner(Army owner)
    {
        mOwner = owner;
    }

    public override void CheckDistance()
    {
        try
        {
            // A copy is walked, as a unit killed by a hit leaves listArmyCollision at once.
            foreach (Army army in new List<Army>(listArmyCollision))
            {
                CollisionEnemy(army);
            }
        }
        catch (System.Exception)
        {
            // A failed pass starts again on a new copy, so earlier targets take the hit twice.
            CheckDistance();
        }
    }
}
