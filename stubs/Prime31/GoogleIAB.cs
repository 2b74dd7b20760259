// Stands in for GoogleIAB (Prime31 Google In-App Billing plugin). Billing is a service that is
// not rebuilt here, so this stand-in answers unpaid: the service is there (init reports billing
// supported), no purchase is ever found (queryInventory reports an empty purchase list), and every
// purchase fails (purchaseProduct raises purchaseFailedEvent with a message). Answers come through
// GoogleIABManager's events on the next frame, as the plugin's do.
// The one exception is testAnswersPaid, which only a test's own code sets.
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class GoogleIAB
{
	/// <summary>
	/// Only tests set this. When true, purchaseProduct raises purchaseSucceededEvent with a
	/// GooglePurchase for the product instead of failing. Nothing else (no key, setting,
	/// environment variable or start option) changes it; it is false unless a test sets it.
	/// </summary>
	public static bool testAnswersPaid = false;

	public static void init(string publicKey)
	{
		Debug.Log("GoogleIAB: billing service connected (stand-in: every purchase answers unpaid)");
		P31Callbacks.Post(GoogleIABManager.RaiseBillingSupported);
	}

	public static void queryInventory(string[] skus)
	{
		Debug.Log("GoogleIAB: inventory query for " + string.Join(", ", skus) + ": no purchases found");
		P31Callbacks.Post(delegate {
			GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(), new List<GoogleSkuInfo>());
		});
	}

	public static void purchaseProduct(string sku)
	{
		if(testAnswersPaid){
			Debug.Log("GoogleIAB: purchase of " + sku + " succeeded (test answers paid)");
			GooglePurchase purchase = new GooglePurchase();
			purchase.productId = sku;
			P31Callbacks.Post(delegate {
				GoogleIABManager.RaisePurchaseSucceeded(purchase);
			});
		}else{
			string error = "Purchase of " + sku + " failed: payment was not made (billing answers unpaid)";
			Debug.Log("GoogleIAB: " + error);
			P31Callbacks.Post(delegate {
				GoogleIABManager.RaisePurchaseFailed(error);
			});
		}
	}
}
