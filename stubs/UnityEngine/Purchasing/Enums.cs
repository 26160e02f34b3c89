// Stand-in for Unity IAP's enums: product types and the store's answers and failure reasons.
namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
	}

	public enum PurchaseProcessingResult
	{
		Complete,
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		SignatureInvalid,
		UserCancelled,
		PaymentDeclined,
	}
}
