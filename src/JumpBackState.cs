using UnityEngine;

/// <summary>
/// The unit is pushed back, against its facing, for the time SetTime gave, then runs again.
/// </summary>
public class JumpBackState : ArmyStateBase
{
    private float mSpeedJumpBack = 1f;

    public JumpBackState(Army army) : base(army)
    {
        mState = State.JumpBack;
    }

    public override void Tick()
    {
        mTime += Time.deltaTime * GameManager.Instance.gameSpeed;
        // Units walk along their local right, so local left pushes them back whichever way they face.
        mArmy.transform.Translate(Vector3.left * mSpeedJumpBack * Time.deltaTime * GameManager.Instance.gameSpeed);
        if (mTime >= mTimeLife)
        {
            mArmy.SetState(mArmy.runState);
        }
    }

    public override void OnStateEnter()
    {
        mTime = 0;
        // The unit leaves the melee, so its targets are dropped.
        mArmy.listArmyCollision.Clear();
    }
}
