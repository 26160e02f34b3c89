// Stand-in for the key data that Unity IAP's obfuscator generates into a project (GooglePlayTangle,
// AppleTangle). No key is held here: Data() is empty.
namespace UnityEngine.Purchasing.Security
{
	public class GooglePlayTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}

	public class AppleTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}
}
