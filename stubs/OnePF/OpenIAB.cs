// Stand-in for the OpenIAB billing plug-in. It answers unpaid: nothing is ever bought, and only the
// tests' own call (addPurchase) can put a purchase into the store.
using System;
using System.Collections.Generic;
using System.Linq;

namespace OnePF {

	public enum OptionsVerifyMode { VERIFY_ONLY_KNOWN }
	public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }

	public static class OpenIAB_Android {
		public const string STORE_GOOGLE = "com.google.play";
	}

	public class Options {
		public bool checkInventory;
		public string[] prefferedStoreNames;
		public string[] availableStoreNames;
		public OptionsVerifyMode verifyMode;
		public SearchStrategy storeSearchStrategy;
		public Dictionary<string, string> storeKeys = new Dictionary<string, string> ();
	}

	public class Purchase {
		public string Sku;
	}

	public class Inventory {
		private readonly List<string> skus;

		public Inventory (IEnumerable<string> skus) {
			this.skus = skus.ToList ();
		}

		public bool HasPurchase (string sku) {
			return skus.Contains (sku);
		}
	}

	public static class OpenIABEventManager {
		public static event Action billingSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;
		public static event Action restoreSucceededEvent;
		public static event Action<string> restoreFailedEvent;

		internal static void billingSupported () { billingSupportedEvent?.Invoke (); }
		internal static void inventory (Inventory i) { queryInventorySucceededEvent?.Invoke (i); }
		internal static void purchaseSucceeded (Purchase p) { purchaseSucceededEvent?.Invoke (p); }
		internal static void purchaseFailed (int code, string message) { purchaseFailedEvent?.Invoke (code, message); }
	}

	public static class OpenIAB {
		private static readonly HashSet<string> paid = new HashSet<string> ();

		/// <summary>For the tests only: the store holds a paid purchase of sku from now on.</summary>
		internal static void addPurchase (string sku) {
			paid.Add (sku);
		}

		internal static void clearPurchases () {
			paid.Clear ();
		}

		/// <summary>
		/// In this stub, init ignores its options and raises billingSupportedEvent before it
		/// returns, whereas OpenIAB answers later through its event manager.
		/// </summary>
		public static void init (Options options) {
			OpenIABEventManager.billingSupported ();
		}

		public static void queryInventory (string[] skus) {
			OpenIABEventManager.inventory (new Inventory (skus.Where (paid.Contains)));
		}

		/// <summary>
		/// In this stub, any sku that addPurchase did not add fails with code 1, and no store
		/// purchase flow opens as it does in OpenIAB.
		/// </summary>
		public static void purchaseProduct (string sku, string payload) {
			if (paid.Contains (sku))
				OpenIABEventManager.purchaseSucceeded (new Purchase { Sku = sku });
			else
				OpenIABEventManager.purchaseFailed (1, "Not paid: " + sku);
		}
	}
}
