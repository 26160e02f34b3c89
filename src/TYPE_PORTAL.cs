/// <summary>
/// Three portal kinds, numbered 0 to 2 in order, so NORMAL is 0.
/// </summary>
public enum TYPE_PORTAL
{
	NORMAL,
	BOSS_50,
	BOSS_100,
}
