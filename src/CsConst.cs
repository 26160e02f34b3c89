public static class CsConst
{
	/// <summary>
	/// Shop item indices: ID_6 is the soul-stone (medal) buff, whose purchase count raises the
	/// rebirth reward.
	/// </summary>
	public enum SHOP_CSV_ID
	{
		ID_6 = 6,
	}
}
