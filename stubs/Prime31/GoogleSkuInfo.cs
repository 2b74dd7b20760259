// Stands in for GoogleSkuInfo (Prime31 Google In-App Billing plugin): a product's store details.
// The game only names the type, in the list that GoogleIABManager.queryInventorySucceededEvent
// hands over; it reads no member of it, and the stand-in's list is always empty.
public class GoogleSkuInfo
{
}
