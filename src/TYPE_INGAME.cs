public enum TYPE_INGAME
{
	NONE,
	STAGE = NONE,	// the floor battle; the scripts test for it under either name
	DUNGEON,
	PVP,
}
