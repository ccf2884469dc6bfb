using UnityEngine;

/// <summary>
/// An effect: the poison hurts the unit by GetDamagePoision every half second for three seconds,
/// its poison mark shown meanwhile.
/// </summary>
public class PoisionState : ArmyStateBase
{
    private float mTimeOneTurn = 0.5f;

    public PoisionState(Army army) : base(army)
    {
        mState = State.Poision;
        mTimeLife = 3;
    }

    public override void Tick()
    {
        mTime += Time.deltaTime;
        mTimeOneTurn -= Time.deltaTime;
        if (mTimeOneTurn <= 0)
        {
            mTimeOneTurn = 0.5f;
            mArmy.TakeDamage(mArmy.GetDamagePoision(), TypeAttack.Magic);
        }

        if (mTime >= mTimeLife)
        {
            OnStateExit();
        }
    }

    public override void OnStateEnter()
    {
        mTime = 0;
        mTimeOneTurn = 0.5f;
        mArmy.posPoision.SetActive(true);
    }

    public override void OnStateExit()
    {
        mArmy.posPoision.SetActive(false);
        mArmy.currentEffect.Remove(this);
    }
}
