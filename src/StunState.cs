using UnityEngine;

/// <summary>
/// The unit holds still for one game second with its stun mark shown, then runs again.
/// </summary>
public class StunState : ArmyStateBase
{
    public StunState(Army army) : base(army)
    {
        mState = State.Stun;
    }

    public override void Tick()
    {
        mTime += Time.deltaTime * GameManager.Instance.gameSpeed;
        if (mTime >= mTimeLife)
        {
            mArmy.SetState(mArmy.runState);
        }
    }

    public override void OnStateEnter()
    {
        mTime = 0;
        mTimeLife = 1;
        mArmy.posStun.SetActive(true);
    }

    public override void OnStateExit()
    {
        mArmy.posStun.SetActive(false);
    }
}
