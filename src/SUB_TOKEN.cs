/// <summary>
/// Slot levels bought with diamonds; the value indexes BTLocalUser._subTokens[3]. CASTLE_STAR is
/// the deck level, the name GetSize reads it under.
/// </summary>
public enum SUB_TOKEN
{
	NONE = -1,
	DECK_MINION = 0,
	INVEN_MINION = 1,
	INVEN_RELIC = 2,

	CASTLE_STAR = DECK_MINION,
}
