// Stand-in for Unity's SystemInfo and the SystemLanguage enum (the languages the scripts test for).
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceModel
		{
			get { return "Host"; }
		}
	}

	public enum SystemLanguage
	{
		English,
		Korean,
		Japanese,
		ChineseTraditional,
	}
}
