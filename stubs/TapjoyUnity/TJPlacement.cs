// Stand-in for the Tapjoy SDK's TJPlacement (an offerwall placement): its content is never ready, so it is
// never shown.
using System;

namespace TapjoyUnity
{
	public class TJPlacement
	{
		public static event Action<TJPlacement> OnRequestSuccess;

		private TJPlacement()
		{
		}

		public static TJPlacement CreatePlacement(string placementName)
		{
			return new TJPlacement();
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
