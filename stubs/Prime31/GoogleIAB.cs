// Stand-in for the Prime31 Google In-App Billing plug-in: billing supported, each product listed as in store_listing.txt
// beside it (id;price;currency;title), every purchase cancelled unless a test sets testPayNextPurchase.
using System;
using System.Collections.Generic;

public static class GoogleIAB
{
	public static bool testPayNextPurchase;

	/// <summary>
	/// Ignores the key and always reports billing supported; the Prime31 plug-in asks the device
	/// and may raise billingNotSupportedEvent.
	/// </summary>
	public static void init(string publicKey)
	{
		GoogleIABManager.later(() => { if (GoogleIABManager.billingSupportedEvent != null) GoogleIABManager.billingSupportedEvent(); });
	}

	/// <summary>
	/// Empty here, so nothing is verified; the Prime31 plug-in checks purchase signatures against
	/// the init key when this is on.
	/// </summary>
	public static void setAutoVerifySignatures(bool shouldVerify) {}

	public static void queryInventory(string[] skus)
	{
		List<GooglePurchase> purchases = new List<GooglePurchase>(GoogleIABManager.get.owned);
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		foreach (string line in System.IO.File.ReadAllLines(System.IO.Path.Combine(AppContext.BaseDirectory, "stubs/Prime31/store_listing.txt"))) {
			string[] l = line.Split(';');
			if (Array.IndexOf(skus, l[0]) >= 0)
				infos.Add(new GoogleSkuInfo { productId = l[0], price = l[1], priceCurrencyCode = l[2], title = l[3] });
		}
		GoogleIABManager.later(() => { if (GoogleIABManager.queryInventorySucceededEvent != null) GoogleIABManager.queryInventorySucceededEvent(purchases, infos); });
	}

	/// <summary>
	/// Instead of the Google Play purchase dialog, the result comes from testPayNextPurchase, which
	/// each call clears.
	/// </summary>
	public static void purchaseProduct(string sku)
	{
		bool pay = testPayNextPurchase;
		testPayNextPurchase = false;
		List<GooglePurchase> owned = GoogleIABManager.get.owned;
		if (owned.Exists(p => p.productId == sku)) {
			GoogleIABManager.later(() => { if (GoogleIABManager.purchaseFailedEvent != null) GoogleIABManager.purchaseFailedEvent("Item Already Owned", 7); });
		} else if (!pay) {
			GoogleIABManager.later(() => { if (GoogleIABManager.purchaseFailedEvent != null) GoogleIABManager.purchaseFailedEvent("User cancelled", 1); });
		} else {
			GooglePurchase purchase = new GooglePurchase { productId = sku, purchaseState = GooglePurchase.GooglePurchaseState.Purchased, signature = "test-signature" };
			owned.Add(purchase);
			GoogleIABManager.later(() => { if (GoogleIABManager.purchaseSucceededEvent != null) GoogleIABManager.purchaseSucceededEvent(purchase); });
		}
	}

	public static void consumeProduct(string sku)
	{
		List<GooglePurchase> owned = GoogleIABManager.get.owned;
		GooglePurchase purchase = owned.Find(p => p.productId == sku);
		if (purchase == null) {
			GoogleIABManager.later(() => { if (GoogleIABManager.consumePurchaseFailedEvent != null) GoogleIABManager.consumePurchaseFailedEvent("Item Not Owned: " + sku); });
			return;
		}
		owned.Remove(purchase);
		GoogleIABManager.later(() => { if (GoogleIABManager.consumePurchaseSucceededEvent != null) GoogleIABManager.consumePurchaseSucceededEvent(purchase); });
	}

	public static void consumeProducts(string[] skus)
	{
		foreach (string sku in skus)
			consumeProduct(sku);
	}
}

public class GoogleIABManager : PluginHost<GoogleIABManager>
{
	public List<GooglePurchase> owned = new List<GooglePurchase>();

	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
	public static Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string, int> purchaseFailedEvent;
	public static Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static Action<string> consumePurchaseFailedEvent;
}

public class GooglePurchase
{
	public enum GooglePurchaseState { Purchased, Canceled, Refunded }

	public string productId;
	public GooglePurchaseState purchaseState;
	public string signature;

	public override string ToString()
	{
		return "<GooglePurchase> productId: " + productId + ", purchaseState: " + purchaseState;
	}
}

public class GoogleSkuInfo
{
	public string productId;
	public string title;
	public string price;
	public string priceCurrencyCode;

	public override string ToString()
	{
		return "<GoogleSkuInfo> productId: " + productId + ", title: " + title + ", price: " + price + " " + priceCurrencyCode;
	}
}
