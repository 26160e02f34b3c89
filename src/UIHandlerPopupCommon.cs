public static class UIHandlerPopupCommon
{
	/// <summary>
	/// Relic shop messages: those shown with POPUP.COMMON are PopupCommon messages, those shown with
	/// POPUP.COMMON_DIAMOND (BUY_RELIC_BY_DIA, REFRESH_RELIC) are PopupCommonDia messages.
	/// </summary>
	public enum TYPE_MESSAGE
	{
		LACK_DIAMOND = (int)PopupCommon.DESC.NOT_ENOUGH_DIA,
		TOKEN_LACK = (int)PopupCommon.DESC.NOT_ENOUGH_MATERIAL,
		RELIC_INVEN_FULL = (int)PopupCommon.DESC.FULL_INVEN_RELIC,
		TOO_MANY_RELICS = (int)PopupCommon.DESC.FULL_INVEN_RELIC,
		RELIC_SLOT_LOCKED = (int)PopupCommon.DESC.LOCK_RELIC_SLOT,

		REFRESH_RELIC = (int)PopupCommonDia.DESC.DO_REFRESH_SHOP,
		BUY_RELIC_BY_DIA = (int)PopupCommonDia.DESC.BUY_RELIC_BY_DIA,
	}
}
