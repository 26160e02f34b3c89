public static class Form_Value
{
	/// <summary>
	/// BTValueChangeDetector keys: msg_total is the unread mail count IngameMailBadge listens on.
	/// </summary>
	public enum GameInfo
	{
		msg_total = 11000,
	}
}
