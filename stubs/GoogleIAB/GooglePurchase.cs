// Stand-in for the Prime31 Google In-App Billing plug-in's GooglePurchase: one purchase as Google Play reports it.
public class GooglePurchase
{
	public string packageName;
	public string orderId;
	public string productId;
	public string developerPayload;
	public string signature;
	public string purchaseToken;
	public long purchaseTime;
	public int purchaseState;
}
