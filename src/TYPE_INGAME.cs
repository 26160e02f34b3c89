public enum TYPE_INGAME
{
	NONE,
	STAGE,
	DUNGEON,
	PVP,
}
