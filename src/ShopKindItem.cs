public static class ShopKindItem
{
	/// <summary>
	/// Shop item 8, the dungeon material buff: each purchase adds 10 % to a dungeon's reward.
	/// </summary>
	public const int BOSS_REWARD_200 = (int)TYPE_SHOP_ITEM.ADD_DRUNGEON_GET;
}
