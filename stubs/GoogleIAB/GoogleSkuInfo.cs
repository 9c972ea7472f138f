// Stand-in for the Prime31 Google In-App Billing plug-in's GoogleSkuInfo: a product for sale in Google Play.
public class GoogleSkuInfo
{
	/// <summary>
	/// Only productId here; the plug-in's class also carries title, price and description.
	/// </summary>
	public string productId;
}
