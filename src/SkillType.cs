/// <summary>
/// Skill kinds.
/// </summary>
public enum SkillType
{
	FREEZE,
	THUNDER,
	HEAL,
	BERSERK,
	/// <summary>
	/// SIZE is 4, the number of skills listed before it.
	/// </summary>
	SIZE
}
