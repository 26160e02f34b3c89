// Stand-in for the Tapjoy SDK's Tapjoy class (namespace TapjoyUnity only: a namespace called Tapjoy would
// capture the game's Tapjoy.Connect() calls). No service is reached: Connect succeeds at once, the
// currency balance request is answered with 0 at once and spend requests get no answer, so no currency is
// ever credited.
using System;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static event Action OnConnectSuccess;
		public static event Action OnConnectFailure;
		public static event Action<string, int> OnGetCurrencyBalanceResponse;
		public static event Action<string> OnGetCurrencyBalanceResponseFailure;
		public static event Action<string, int> OnSpendCurrencyResponse;
		public static event Action<string> OnSpendCurrencyResponseFailure;

		public static bool IsConnected { get; private set; }

		public static void Connect()
		{
			IsConnected = true;
			if (OnConnectSuccess != null)
				OnConnectSuccess();
		}

		public static void GetCurrencyBalance()
		{
			if (OnGetCurrencyBalanceResponse != null)
				OnGetCurrencyBalanceResponse("", 0);
		}

		public static void SpendCurrency(int amount)
		{
		}
	}
}
