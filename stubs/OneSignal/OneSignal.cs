// Stand-in for the OneSignal push-notification SDK (global namespace): no service is reached and no
// notification ever arrives; Init keeps the handler.
using System.Collections.Generic;

public class OneSignal
{
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

	private static NotificationReceived s_notificationReceived;
	private static bool s_inAppAlerts;

	public static void Init(string appId, string googleProjectNumber, NotificationReceived inNotificationDelegate)
	{
		s_notificationReceived = inNotificationDelegate;
	}

	public static void EnableInAppAlertNotification(bool enable)
	{
		s_inAppAlerts = enable;
	}
}
