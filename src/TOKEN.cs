/// <summary>
/// Currencies and tickets. The value indexes BTLocalUser._tokens[14], the token icons and the
/// "token_{n}" text keys. ResetUser sets DIAMOND and, apart from it, indices 2 and 3.
/// </summary>
public enum TOKEN
{
	NONE = -1,

	GOLD = 0,
	MEDAL = 1,
	TROPHY = 2,
	HONOR = 3,
	DIAMOND = 4,

	// Tickets refill on their own timers (ResetUser: 600 s for dungeon and PvP, 3600 s for the
	// others).
	DUNGEON_TICKET = 5,
	MINION_TICKET = 6,
	RELIC_TICKET = 7,
	PVP_TICKET = 8,

	// Dungeon rewards and relic revolution credit: dungeon n gives MATERIAL_0 + n.
	MATERIAL_0 = 9,
	MATERIAL_1 = 10,
	MATERIAL_2 = 11,
	MATERIAL_3 = 12,
	MATERIAL_4 = 13,

	DUNGEON_MATERIAL0 = MATERIAL_0,
	RELIC_FIVE = MATERIAL_0,
}
