/*
 * Declares two consumable products and one non-consumable in InitBiller and passes this object to
 * UnityPurchasing as the store listener. Only after OnInitialized has stored the controller and
 * the extensions does IsInitialized return true. Before that, buying and restoring raise
 * NoInternet instead of reaching the store, while the Get methods use StoreController directly. A
 * completed purchase comes back through ProcessPurchase as an index into the matching list, and a
 * failure comes back through OnPurchaseFailed as PurchaseFailed.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace Template
{
	/// <summary>
	/// Wraps Unity IAP: declares the game's products, starts the store and turns its answers into
	/// events. The index that the Buy and Get methods take, and that PurchaseCompleteEventArgs
	/// carries, is the product's place in its list.
	/// </summary>
	public class UnityIAPShop : IStoreListener
	{
		/// <summary>
		/// Position is the index callers use: 0 is small coins, 1 is big coins.
		/// </summary>
		private static readonly List<string> ConsumableIds = new List<string>
		{
			"footballfight.coins.small",
			"footballfight.coins.big"
		};

		private static readonly List<string> NonConsumableIds = new List<string>
		{
			"footballfight.noads"
		};

		private IStoreController StoreController;
		private IExtensionProvider StoreExtensions;

		/// <summary>
		/// Each event starts with an empty delegate, so it can be raised with no subscribers and no
		/// null check.
		/// </summary>
		public event EventHandler<NoInternetEventArgs> NoInternet = delegate { };
		public event EventHandler<PurchaseFailedEventArgs> PurchaseFailed = delegate { };
		public event EventHandler<OpenPanelEventArgs> OpenShopPanel = delegate { };
		public event EventHandler<PurchaseCompleteEventArgs> PurchaseConsumbleComplete = delegate { };
		public event EventHandler<PurchaseCompleteEventArgs> PurchaseNonConsumbleComplete = delegate { };

		public void InitBiller()
		{
			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			foreach (string id in ConsumableIds)
			{
				builder.AddProduct(id, ProductType.Consumable);
			}
			foreach (string id in NonConsumableIds)
			{
				builder.AddProduct(id, ProductType.NonConsumable);
			}
			UnityPurchasing.Initialize(this, builder);
		}

		public bool IsInitialized()
		{
			// Both are set together in OnInitialized, so both are null until the store has
			// started.
			return StoreController != null && StoreExtensions != null;
		}

		public void BuyConsumable(int i)
		{
			BuyProduct(ConsumableIds[i]);
		}

		public void BuyNonConsumable(int i)
		{
			BuyProduct(NonConsumableIds[i]);
		}

		public Product GetConsumableData(int i)
		{
			return StoreController.products.WithID(ConsumableIds[i]);
		}

		public Product GetNonConsumableData(int i)
		{
			return StoreController.products.WithID(NonConsumableIds[i]);
		}

		/// <summary>
		/// Restored non-consumables come back through ProcessPurchase.
		/// </summary>
		public void RestorePurchases()
		{
			if (!IsInitialized())
			{
				NoInternet(this, new NoInternetEventArgs());
				return;
			}
			// Restoring goes through the Apple extension; the result is only logged, and the
			// restored items arrive as purchases.
			StoreExtensions.GetExtension<IAppleExtensions>().RestoreTransactions(result =>
			{
				Utils.PrintSimpleMessage("Restore purchases finished: " + result, Utils.ImportantEvent);
			});
		}

		private void BuyProduct(string id)
		{
			if (!IsInitialized())
			{
				NoInternet(this, new NoInternetEventArgs());
				return;
			}
			StoreController.InitiatePurchase(id);
		}

		#region IStoreListener implementation

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			StoreController = controller;
			StoreExtensions = extensions;
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			Utils.PrintWarningMessage("Store initialization failed: " + error, Utils.ImportantEvent);
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
		{
			string id = args.purchasedProduct.definition.id;
			// An id's place in its list becomes the event's Index, so "footballfight.coins.big"
			// raises PurchaseConsumbleComplete with Index 1; an id in neither list raises no
			// event.
			if (ConsumableIds.Contains(id))
			{
				PurchaseConsumbleComplete(this, new PurchaseCompleteEventArgs(ConsumableIds.IndexOf(id)));
			}
			else if (NonConsumableIds.Contains(id))
			{
				PurchaseNonConsumbleComplete(this, new PurchaseCompleteEventArgs(NonConsumableIds.IndexOf(id)));
			}
			// Complete tells Unity IAP that the purchase is handled, so the store does not deliver
			// it again, even for an id in neither list.
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
			Utils.PrintWarningMessage("Purchase of " + product.definition.id + " failed: " + failureReason, Utils.ImportantEvent);
			// The event carries no details; the product and the reason are only logged.
			PurchaseFailed(this, new PurchaseFailedEventArgs());
		}

		#endregion
	}

	public class PurchaseCompleteEventArgs : EventArgs
	{
		public int Index { get; private set; }

		public PurchaseCompleteEventArgs(int index)
		{
			Index = index;
		}
	}
}
