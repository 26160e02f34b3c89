public static class CommonPicker
{
	/// <summary>
	/// PopupCommonDia messages ("uiPopup_dia{n}"): MAGIC asks to open a magic.
	/// </summary>
	public enum POPUP_TYPE
	{
		MAGIC = (int)PopupCommonDia.DESC.OPEN_MAGIC,
	}
}
