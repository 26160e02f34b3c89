/// <summary>
/// How a minion or relic shop entry is sold (saved as its number). The shops make their plain entries
/// NORMAL and the cells read them as MEDAL (minions) or COIN (relics): one kind, three names.
/// ADD_DRUNGEON_GET is also read as a shop index: the purchase count of shop item 8, the dungeon
/// material buff.
/// </summary>
public enum TYPE_SHOP_ITEM
{
	NORMAL = 0,
	SPEND_DIA = 1,
	MEDAL = NORMAL,
	COIN = NORMAL,
	ADD_DRUNGEON_GET = 8,
}
