/// <summary>
/// An off/on flag of the design data; IsMagicAtk 0 is a physical attack.
/// </summary>
public enum GAME_TRIGGER
{
	OFF = 0,
}
