// Stands in for Unity IAP (UnityEngine.Purchasing): a store that lists the declared products at rouble prices and answers every purchase as not paid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		SignatureInvalid,
		UserCancelled,
		PaymentDeclined,
		DuplicateTransaction,
		Unknown
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public interface IStoreExtension
	{
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IPurchasingModule
	{
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			Products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public ProductType type { get; private set; }

		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; private set; }

		internal ProductMetadata(string localizedPriceString)
		{
			this.localizedPriceString = localizedPriceString;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }

		internal Product(ProductDefinition definition, ProductMetadata metadata)
		{
			this.definition = definition;
			this.metadata = metadata;
		}
	}

	public class ProductCollection
	{
		private readonly List<Product> all;

		internal ProductCollection(List<Product> products)
		{
			all = products;
		}

		/// <summary>
		/// Null when the store has no product of that id.
		/// </summary>
		public Product WithID(string id)
		{
			return all.Find(product => product.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		public PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>
		/// What the store asks for each product of the game, by product id.
		/// </summary>
		private static readonly Dictionary<string, string> Prices = new Dictionary<string, string>
		{
			{ "footballfight.coins.small", "99 ₽" },
			{ "footballfight.coins.big", "229 ₽" },
			{ "footballfight.noads", "149 ₽" }
		};

		/// <summary>
		/// Answers at once: the listener gets OnInitialized with every declared product, priced
		/// from Prices.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var products = new List<Product>();
			foreach (ProductDefinition definition in builder.Products)
			{
				products.Add(new Product(definition, new ProductMetadata(Prices[definition.id])));
			}
			var store = new Store(listener, new ProductCollection(products));
			listener.OnInitialized(store, store);
		}

		/// <summary>
		/// A store where nobody pays: every purchase is declined and a restore finds nothing.
		/// </summary>
		private class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			private readonly IStoreListener Listener;

			public ProductCollection products { get; private set; }

			public Store(IStoreListener listener, ProductCollection products)
			{
				Listener = listener;
				this.products = products;
			}

			public void InitiatePurchase(string productId)
			{
				Debug.Log("Store: purchase of " + productId + " declined, not paid");
				Listener.OnPurchaseFailed(products.WithID(productId), PurchaseFailureReason.PaymentDeclined);
			}

			public T GetExtension<T>() where T : IStoreExtension
			{
				return (T)(IStoreExtension)this;
			}

			public void RestoreTransactions(Action<bool> callback)
			{
				Debug.Log("Store: restore finished, nothing to restore");
				callback(true);
			}
		}
	}
}
