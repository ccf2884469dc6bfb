/// <summary>
/// Units, projectiles and effects share one enum; values run 0 to 22, with NULL last.
/// </summary>
public enum TYPE_ARMY
{
    HUMAN,
    ARCHERS,
    FIGHTER,
    KNIGHT,
    MAGIC,
    OLAF,
    VIKING,
    PRIEST,
    CASTLE,
    WARRIOR,
	GuanYu,
	RANGER,
	BERSERKER,
	ARROW,
	ARROW_CASTLE,
	EFFECT_THUNDER,
	EFFECT_HEAL,
	GANGDAS,
	EFFECT_THUNDER_GANDAS,
	TERNADO,
	BOMMER,
	SEMURAI,
    NULL
}
