// Stand-in for Unity IAP's IStoreController (the initialised store: its products and InitiatePurchase)
// and ProductCollection.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public class ProductCollection
	{
		private readonly List<Product> m_products;

		public ProductCollection(List<Product> products)
		{
			m_products = products;
		}

		public Product WithID(string id)
		{
			return m_products.Find(p => p.definition.id == id);
		}
	}
}
