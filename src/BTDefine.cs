public static class BTDefine
{
	/// <summary>
	/// PopupCommon button layout: NONE_DIA only confirms.
	/// </summary>
	public enum TOSTRING
	{
		NONE_DIA = (int)PopupCommon.TYPE.ONLY_CONFIRM,
	}
}
