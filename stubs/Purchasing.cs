// Stand-in for Unity IAP (billing). The store holds the products that the builder adds and answers
// every purchase unpaid; only a caller's own ProcessPurchase can complete one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { }

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }

	// Store-specific identifier to the store's name.
	public class IDs : Dictionary<string, string> { }

	public class ProductDefinition
	{
		public string id;
		public string storeSpecificId;
	}

	public class Product
	{
		public ProductDefinition definition;
		public bool availableToPurchase = true;
	}

	public class ProductCollection : List<Product>
	{
		public Product WithID(string id) => Find(p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}

	public interface IAppleExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}

	public class ConfigurationBuilder
	{
		internal readonly ProductCollection products = new ProductCollection();

		/// <summary>
		/// The module is ignored here; in Unity IAP it decides which stores the configuration
		/// targets.
		/// </summary>
		public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

		// The device's store is Google Play (Application.platform is Android).
		public void AddProduct(string id, ProductType type, IDs storeIDs = null)
		{
			string storeId = storeIDs?.FirstOrDefault(p => p.Value == GooglePlay.Name).Key ?? id;
			products.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = storeId } });
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store { listener = listener, products = builder.products };
			// Calls back at once, inside Initialize, whereas Unity IAP reports initialization
			// asynchronously once the store answers.
			listener.OnInitialized(store, store);
		}

		class Store : IStoreController, IExtensionProvider
		{
			public IStoreListener listener;
			public ProductCollection products { get; set; }

			public void InitiatePurchase(Product product) => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);

			// Only Apple's extensions are asked for, and this store is Google Play's.
			public T GetExtension<T>() => default;
		}
	}
}
