/*
 * Animates a lightning strike that moves from its owner's effect point toward the owner's current
 * target. When the animation ends it hits every unit in its own listArmyCollision and returns to
 * the pool. SetOwner must be called before Init, since Init reads the owner's effect position and
 * collision list; if the owner's list is empty, the strike is despawned at once.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class ThunderControl : Army
{
    private Vector3 mTarget;

    public override void Init(OBJECT_TYPE type, Army_Infor infor, bool isBoss = false)
    {
        listArmyCollision.Clear();
        mTimeAnimPerFrame = 0.2f;
        mTypeAttack = TypeAttack.Magic;
        mTypeArmy = TYPE_ARMY.EFFECT_THUNDER;
        mIndexFrame = 0;
        mSpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        gameObject.tag = "Arrow";
        mType = type;
        mDamage = infor.baseDamage;
        arraySpriteAttack = GameManager.Instance.arraySpriteThunder.arraySprite[2].arraySpriteAttackPerLevel;
        transform.position = mOwner.positionEffect.transform.position;
        mSpriteRenderer.sprite = arraySpriteAttack[0];
        if (mOwner.listArmyCollision.Count > 0)
        {
            mTarget = mOwner.GetTargetArmy().transform.position;
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
            PoolManager.Pools["Pool"].Despawn(transform);
        }
    }

    private void Update()
    {
        // Lerp closes 10% of the remaining gap each frame, so from 10 units away about 3.5 remain
        // after ten frames, regardless of frame time.
        transform.position = Vector3.Lerp(transform.position, mTarget, 0.1f);
        // PlayAnimation is called with false, and once it reports the cycle complete the hits land
        // once and the object leaves the scene.
        if (PlayAnimation(arraySpriteAttack, false))
        {
            CheckDistance();
            gameObject.SetActive(false);
            PoolManager.Pools["Pool"].Despawn(transform);
        }
    }

    private void CollisionEnemy(Army other)
    {
        // Skill strikes skip castles; every other hit rolls the owner's SpecSkill chance to stun
        // before the magic damage.
        if(mIsSkill && other.GetTypeArmy()==TYPE_ARMY.CASTLE)
        {
            return;
        }
        if (mOwner != null && mOwner.SpecSkill())
        {
            other.Stun();
        }
        other.TakeDamage(mDamage, mTypeAttack);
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
            // On an exception the pass restarts on a fresh copy, so units hit before the failure
            // are hit again.
            CheckDistance();
        }
    }
}
