// Stands in for GooglePurchase (Prime31 Google In-App Billing plugin): a purchase as the billing
// service reports it. The game reads productId only (Game.PurchaseProduct compares it to the
// product it buys).
public class GooglePurchase
{
	public string productId;
}
