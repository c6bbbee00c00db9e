// Stand-in for the in-app store of Unity IAP (UnityEngine.Purchasing). It charges nothing and talks to no store:
// every product answers unpaid (hasReceipt false), and only a test's own call (SetOwned, a host-side method that the
// game never calls) may mark a product as owned. HostReset (called by Host.Reset) forgets every product.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public partial class Product
	{
		public string id { get; internal set; }
		/// <summary>True once the product is owned.</summary>
		public bool hasReceipt { get; internal set; }
	}

	public static partial class Store
	{
		private static readonly Dictionary<string, Product> _products = new Dictionary<string, Product>();

		/// <summary>
		/// The product of that id; one never set owned answers unpaid.
		/// </summary>
		public static Product WithID(string productId)
		{
			Product product;
			if (!_products.TryGetValue(productId, out product))
			{
				product = new Product { id = productId };
				_products[productId] = product;
			}
			return product;
		}

		/// <summary>
		/// Host side, for tests only: marks the product as owned or not.
		/// </summary>
		public static void SetOwned(string productId, bool owned)
		{
			WithID(productId).hasReceipt = owned;
		}

		internal static void HostReset()
		{
			_products.Clear();
		}
	}
}
