// Stand-in for the Tapjoy SDK's TJPlacement (an offerwall placement): its content is never ready, so it is
// never shown.
using System;

namespace TapjoyUnity
{
	public class TJPlacement
	{
		public static event Action<TJPlacement> OnRequestSuccess;

		private readonly string m_name;

		private TJPlacement(string name)
		{
			m_name = name;
		}

		public static TJPlacement CreatePlacement(string placementName)
		{
			return new TJPlacement(placementName);
		}

		public void RequestContent()
		{
		}

		public bool IsContentReady()
		{
			return false;
		}

		public void ShowContent()
		{
		}
	}
}
