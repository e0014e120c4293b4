// Stand-in for OpenIAB's billing (OnePF), with only the members the game calls: there is no store
// here, so every purchase answers unpaid. Only a test's own call to OpenIAB.AnswerPaidInTest makes
// it answer paid, until the next scene.
using System;
using System.Collections.Generic;

namespace OnePF
{
	public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }
	public enum OptionsVerifyMode { VERIFY_SKIP }

	public class Options
	{
		public bool checkInventory;
		public string[] prefferedStoreNames;
		public SearchStrategy storeSearchStrategy;
		public OptionsVerifyMode verifyMode;
		public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
	}

	public class Purchase
	{
		public string Sku { get; internal set; }
	}

	public static class OpenIAB_Android { public const string STORE_GOOGLE = "com.google.play"; }
	public static class OpenIAB_iOS { public const string STORE = "appstore"; }

	public static class OpenIABEventManager
	{
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;

		internal static void Answer(string sku, bool paid) {
			if (paid) {
				purchaseSucceededEvent?.Invoke(new Purchase { Sku = sku });
			} else {
				purchaseFailedEvent?.Invoke(6, "Purchase of " + sku + " not paid: no store here");
			}
		}
	}

	public static class OpenIAB
	{
		static bool _paid;

		public static void AnswerPaidInTest() { _paid = true; }
		internal static void Reset() { _paid = false; }

		public static void mapSku(string sku, string storeName, string storeSku) {}
		public static void init(Options options) {}
		public static void purchaseProduct(string sku) { OpenIABEventManager.Answer(sku, _paid); }
		public static void consumeProduct(Purchase purchase) {}
	}
}
