/// <summary>
/// The unit walks; as soon as it has a target in listArmyCollision it attacks.
/// </summary>
public class RunState : ArmyStateBase
{
    public RunState(Army army) : base(army)
    {
        mState = State.Run;
    }

    public override void Tick()
    {
        mArmy.Run();
        // Run may already have changed the state, for example to attack.
        if (mArmy.currentState == this && mArmy.listArmyCollision.Count > 0)
        {
            mArmy.SetState(mArmy.attackState);
        }
    }
}
