/// <summary>
/// Shop indices read as purchase counts. SPEED2 is the one GetDungoneTotalTicketNum adds to the
/// ticket maximum: shop item 7, the dungeon ticket buff.
/// </summary>
public enum SHOP_ITEM
{
	SPEED2 = 7,
}
