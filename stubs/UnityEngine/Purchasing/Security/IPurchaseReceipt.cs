// Stand-in for Unity IAP's validated receipt types: IPurchaseReceipt and the Google Play one.
namespace UnityEngine.Purchasing.Security
{
	public interface IPurchaseReceipt
	{
		string productID { get; }
	}

	public class GooglePlayReceipt : IPurchaseReceipt
	{
		public string productID { get; private set; }
		public string packageName { get; private set; }
	}
}
