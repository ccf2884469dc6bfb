/// <summary>
/// An effect: the shield mark is shown while the shield lasts. Army.TakeDamage exits it when a hit
/// breaks the shield.
/// </summary>
public class ShieldState : ArmyStateBase
{
    public ShieldState(Army army) : base(army)
    {
        mState = State.Shield;
    }

    public override void Tick()
    {
    }

    public override void OnStateEnter()
    {
        mArmy.posShield.SetActive(true);
    }

    public override void OnStateExit()
    {
        mArmy.posShield.SetActive(false);
        mArmy.RemoveShield();
        mArmy.currentEffect.Remove(this);
    }
}
