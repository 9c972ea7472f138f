// Stand-in for the Facebook SDK for Unity (FB): there is no Facebook here. Init calls back at once, the user is
// never logged in, and Login, API and Feed answer with an error result.
using System;
using System.Collections.Generic;

public static class FB
{
	const string NotAvailable = "Facebook is not available";

	public static bool IsLoggedIn
	{
		get { return false; }
	}

	public static void Init(Action onInitComplete, Action<bool> onHideUnity)
	{
		onInitComplete();
	}

	public static void Login(string scope, Action<FBResult> callback)
	{
		callback(new FBResult(NotAvailable));
	}

	public static void Logout()
	{
	}

	public static void API(string query, Facebook.HttpMethod method, Action<FBResult> callback, Dictionary<string, string> formData)
	{
		callback(new FBResult(NotAvailable));
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription,
		string picture, string mediaSource, string actionName, string actionLink, string reference,
		Dictionary<string, string[]> properties, Action<FBResult> callback)
	{
		callback(new FBResult(NotAvailable));
	}
}
