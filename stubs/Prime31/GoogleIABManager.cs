// Stands in for GoogleIABManager (Prime31 Google In-App Billing plugin): the events through which
// the billing service answers. Game.Start and Game.PurchaseProduct subscribe to them; GoogleIAB
// (the stand-in) raises them on the frame after each call.
using System;
using System.Collections.Generic;

public class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;

	internal static void RaiseBillingSupported()
	{
		Action handler = billingSupportedEvent;
		if(handler != null){
			handler();
		}
	}

	internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> products)
	{
		Action<List<GooglePurchase>, List<GoogleSkuInfo>> handler = queryInventorySucceededEvent;
		if(handler != null){
			handler(purchases, products);
		}
	}

	internal static void RaisePurchaseFailed(string error)
	{
		Action<string> handler = purchaseFailedEvent;
		if(handler != null){
			handler(error);
		}
	}

	internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
	{
		Action<GooglePurchase> handler = purchaseSucceededEvent;
		if(handler != null){
			handler(purchase);
		}
	}
}
