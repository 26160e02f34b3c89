public static class POPUP_EVENT
{
	/// <summary>
	/// PopupCommon message of too few diamonds.
	/// </summary>
	public enum COMMON
	{
		NONE_BUY_DIA = (int)PopupCommon.DESC.NOT_ENOUGH_DIA,
	}
}
