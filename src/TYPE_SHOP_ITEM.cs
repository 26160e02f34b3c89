/// <summary>
/// How a minion or relic shop entry is sold (saved as its number). ADD_DRUNGEON_GET is also read
/// as a shop index: the purchase count of shop item 8, the dungeon material buff.
/// </summary>
public enum TYPE_SHOP_ITEM
{
	NORMAL = 0,
	SPEND_DIA = 1,
	MEDAL = 2,
	COIN = 3,
	ADD_DRUNGEON_GET = 8,
}
