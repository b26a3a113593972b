// Stand-in for the OneSignal push plug-in: keeps the handler; no notification ever arrives.
using System.Collections.Generic;

public static class OneSignal {
	public delegate void NotificationReceived (string message, Dictionary<string, object> additionalData, bool isActive);

	public static NotificationReceived handler;

	public static void Init (string appId, string googleProjectNumber, NotificationReceived notificationHandler) {
		handler = notificationHandler;
	}
}
