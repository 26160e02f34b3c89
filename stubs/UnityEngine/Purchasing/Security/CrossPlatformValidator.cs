// Stand-in for Unity IAP's receipt validator. It holds no store key (see GooglePlayTangle/AppleTangle), so
// it can prove no receipt genuine: Validate throws IAPSecurityException for every receipt, as for an
// invalid one.
namespace UnityEngine.Purchasing.Security
{
	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
		{
		}

		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			throw new IAPSecurityException();
		}
	}
}
