using UnityEngine;

/// <summary>
/// The unit holds still, its freeze mark shown, for the FREEZE skill's time at its current level,
/// then runs again.
/// </summary>
public class FreezeState : ArmyStateBase
{
    public FreezeState(Army army) : base(army)
    {
        mState = State.Freeze;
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
        mTimeLife = GameManager.Instance.dataSkill.lstSkillInfo[(int)SkillType.FREEZE].GetLevelInfo().timeRemain;
        mArmy.posFreeze.SetActive(true);
    }

    public override void OnStateExit()
    {
        mArmy.posFreeze.SetActive(false);
    }
}
