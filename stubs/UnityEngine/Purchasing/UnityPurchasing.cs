// Stand-in for Unity IAP's UnityPurchasing and the store behind it. Initialize answers at once with
// OnInitialized and the configured products. InitiatePurchase answers at once: OnPurchaseFailed with
// PaymentDeclined, unless a test approved that purchase (StandardPurchasingModule.TestApprovePurchase);
// then ProcessPurchase gets the product with a test receipt, which no validator accepts.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store(listener, builder.products);
			listener.OnInitialized(store, store);
		}

		private class Store : IStoreController, IExtensionProvider
		{
			private readonly IStoreListener m_listener;
			private readonly ProductCollection m_products;
			private int m_transactions;

			public Store(IStoreListener listener, List<ProductDefinition> definitions)
			{
				m_listener = listener;
				m_products = new ProductCollection(definitions.ConvertAll(d => new Product(d)));
			}

			public ProductCollection products {
				get { return m_products; }
			}

			public void InitiatePurchase(string productId)
			{
				Product product = m_products.WithID(productId);
				if (product == null)
					return;
				if (!StandardPurchasingModule.TakeApproval(productId)) {
					m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					return;
				}
				m_transactions++;
				product.receipt = "{\"Store\":\"TestStore\",\"TransactionID\":\"test-" + m_transactions + "\",\"Payload\":\"\"}";
				m_listener.ProcessPurchase(new PurchaseEventArgs(product));
			}

			public T GetExtension<T>()
			{
				return default(T);
			}
		}
	}
}
