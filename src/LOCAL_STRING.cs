public static class LOCAL_STRING
{
	/// <summary>
	/// PopupCommon message asking whether to give up the PvP battle.
	/// </summary>
	public enum DESC
	{
		CONFIRM_CANCEL_GAME = (int)PopupCommon.DESC.WILL_YOU_FINISH_PVP,
	}
}
