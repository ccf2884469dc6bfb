using UnityEngine;

/// <summary>
/// An effect: the unit walks at half speed for two game seconds.
/// </summary>
public class SlowState : ArmyStateBase
{
    public SlowState(Army army) : base(army)
    {
        mState = State.Slow;
        mTimeLife = 2;
    }

    public override void Tick()
    {
        mTime += Time.deltaTime * GameManager.Instance.gameSpeed;
        if (mTime >= mTimeLife)
        {
            mArmy.SetDefaultSpeed();
            mArmy.currentEffect.Remove(this);
        }
    }

    public override void OnStateEnter()
    {
        mTime = 0;
        mArmy.SpeedDown(50);
    }
}
