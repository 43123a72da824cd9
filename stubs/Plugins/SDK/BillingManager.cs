// Stand-in for the publisher SDK (headless): in-app billing. There is no store, so every purchase request fails
// (unpaid); the item information holds the configured product ids with no price. The ids the game asked to buy are kept.
using System.Collections.Generic;
using miberen;

namespace galrerel
{
	public class BillingManager : AbstractManager<BillingManager, BillingConnector, BillingManager.Delegate>
	{
		public enum Error { NOT_PAID }

		public class PurchaseItem
		{
			/// <summary>No store, so no price.</summary>
			public string getItemPrice()
			{
				return "";
			}
		}

		public interface Delegate
		{
			void OnInAppPurchaseAvailable(string moduleIdentifier, bool inAppPurchaseAvailable);
			void OnPurchaseSuccess(string moduleIdentifier, string itemIdentifier);
			void OnPurchaseRestored(string moduleIdentifier, string itemIdentifier);
			void OnPurchaseFailure(string moduleIdentifier, string itemIdentifier, Error errorCode);
			void OnReceivedProductInformation(string moduleIdentifier);
		}

		public void RequestPurchase(string itemIdentifier, string moduleIdentifier)
		{
			List<string> requested = GetModule(moduleIdentifier).RequestedItems;
			if (!requested.Contains(itemIdentifier))
				requested.Add(itemIdentifier);
			Answer(moduleIdentifier, (d, m) => d.OnPurchaseFailure(m, itemIdentifier, Error.NOT_PAID));
		}

		public void RequestItemInformation(string moduleIdentifier)
		{
			Answer(moduleIdentifier, (d, m) => d.OnReceivedProductInformation(m));
		}

		/// <summary>Nothing was ever bought, so nothing is restored.</summary>
		public void RequestRestoreTransactions(string moduleIdentifier)
		{
		}

		/// <summary>The module's products: those configured as "billingmanager.*.item.N".</summary>
		public Dictionary<string, PurchaseItem> GetAvailableItems(string moduleIdentifier)
		{
			Dictionary<string, PurchaseItem> items = new Dictionary<string, PurchaseItem>();
			foreach (KeyValuePair<string, string> data in GetModule(moduleIdentifier).BackendData)
				if (data.Key.StartsWith("billingmanager.") && data.Key.Contains(".item."))
					items[data.Value] = new PurchaseItem();
			return items;
		}

		/// <summary>For tests only (nothing in the game or the host calls it): the store reports the item as bought.</summary>
		public void CompletePurchaseForTest(string moduleIdentifier, string itemIdentifier)
		{
			Answer(moduleIdentifier, (d, m) => d.OnPurchaseSuccess(m, itemIdentifier));
		}
	}
}
