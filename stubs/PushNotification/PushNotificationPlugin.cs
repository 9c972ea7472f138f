// Stand-in for the native push-notification plug-in (PushNotificationPlugin): there are no push notifications here.
// Register does nothing and the device has no token.
public static class PushNotificationPlugin
{
	public static void Register(string senderIds)
	{
	}

	public static string GetDeviceToken()
	{
		return string.Empty;
	}
}
