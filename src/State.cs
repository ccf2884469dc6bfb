/// <summary>
/// States and status effects an entity can be in, such as Run, Freeze or Slow.
/// </summary>
public enum State
{
	Run,
	Attack,
	Die,
	Stun,
	Freeze,
	FireBurn,
	Poision,
	JumpBack,
	BlowUp,
	Berserk,
	Shield,
    Idle,
    Slow
}
