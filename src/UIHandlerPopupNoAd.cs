public static class UIHandlerPopupNoAd
{
	/// <summary>
	/// The "no ad" popup's index; the popup shows the same whatever the index (callers pass 0).
	/// </summary>
	public const int TYPE_TIMING_SHOP_REFRESH = 0;
}
