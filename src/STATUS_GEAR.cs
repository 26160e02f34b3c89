/// <summary>
/// A relic gear slot's state (saved as its number).
/// </summary>
public enum STATUS_GEAR
{
	LOCKED = 0,
	OPEN = 1,
	EQUIPED = 2,
}
