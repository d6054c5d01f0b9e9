// Stand-in for Unity IAP, the billing service. No store stands behind it: the products are the
// builder's, and every purchase is declined unless a test's own call sets Store.pays.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider
	{
	}

	public enum ProductType
	{
		Consumable,
	}

	public enum PurchaseProcessingResult
	{
		Complete,
	}

	public enum InitializationFailureReason
	{
	}

	public enum PurchaseFailureReason
	{
		PaymentDeclined,
	}

	public class ProductDefinition
	{
		public string id;
		public string storeSpecificId;
	}

	public class Product
	{
		public readonly ProductDefinition definition;
		/// <summary>
		/// Always true in this stub; in Unity IAP it follows what the store reports for the
		/// product.
		/// </summary>
		public readonly bool availableToPurchase = true;

		public Product(string id)
		{
			definition = new ProductDefinition { id = id, storeSpecificId = id };
		}
	}

	public class ProductCollection
	{
		internal readonly List<Product> all = new List<Product>();

		public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public readonly Product purchasedProduct;

		public PurchaseEventArgs(Product product)
		{
			purchasedProduct = product;
		}
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}

	public class ConfigurationBuilder
	{
		internal readonly ProductCollection products = new ProductCollection();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

		public void AddProduct(string id, ProductType type) => products.all.Add(new Product(id));
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store store = new Store(listener, builder.products);
			// OnInitialized runs at once, inside Initialize, with the builder's products; Unity
			// IAP reports later, through the store, and may call OnInitializeFailed instead.
			listener.OnInitialized(store, store);
		}
	}

	/// <summary>
	/// The controller that Initialize hands over. pays is set only by a test's own call: no start,
	/// setting or example sets it.
	/// </summary>
	public class Store : IStoreController, IExtensionProvider
	{
		public static bool pays;
		readonly IStoreListener listener;

		public ProductCollection products { get; }

		internal Store(IStoreListener listener, ProductCollection products)
		{
			this.listener = listener;
			this.products = products;
		}

		public void InitiatePurchase(Product product)
		{
			if (pays) {
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			} else {
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}
		}
	}
}
