// Stand-in for Unity IAP's StandardPurchasingModule. Here no store can take payment: every purchase is
// declined, except one that a test approves beforehand with TestApprovePurchase (used once, by the next
// purchase of that product).
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public class StandardPurchasingModule
	{
		private static StandardPurchasingModule s_instance;
		private static readonly List<string> s_approved = new List<string>();

		public static StandardPurchasingModule Instance()
		{
			if (s_instance == null)
				s_instance = new StandardPurchasingModule();
			return s_instance;
		}

		/// <summary>Test hook: the next purchase of productId is paid.</summary>
		public static void TestApprovePurchase(string productId)
		{
			s_approved.Add(productId);
		}

		internal static bool TakeApproval(string productId)
		{
			return s_approved.Remove(productId);
		}
	}
}
