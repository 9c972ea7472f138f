// Stand-in for the Prime31 Google In-App Billing plug-in (GoogleIAB): there is no Google Play here, so billing
// answers unpaid. Subscriptions are not supported (as off Android), the inventory is empty, every purchase fails and there is
// nothing to consume. The answers come through GoogleIABManager's events on a later frame, as Google Play's do.
using System.Collections.Generic;

public static class GoogleIAB
{
	const int BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE = 3;

	public static void init(string publicKey)
	{
		GoogleIABManager.Post(GoogleIABManager.RaiseBillingSupported);
	}

	public static void unbindService()
	{
	}

	// as the plug-in answers off Android (the stand-in's platform): the game's purchase listener, an object of the
	// Unity scenes that are not in the repository, is then not needed to recover purchases
	public static bool areSubscriptionsSupported()
	{
		return UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android;
	}

	public static void queryInventory(string[] skus)
	{
		GoogleIABManager.Post(() => GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(), new List<GoogleSkuInfo>()));
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		GoogleIABManager.Post(() => GoogleIABManager.RaisePurchaseFailed("Billing is not available: " + sku, BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE));
	}

	public static void consumeProduct(string sku)
	{
		GoogleIABManager.Post(() => GoogleIABManager.RaiseConsumePurchaseFailed("Item not owned: " + sku));
	}
}
