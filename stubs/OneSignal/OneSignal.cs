// Stand-in for the push notification SDK (OneSignal). No push service is reached: starting it
// prints the app id.
using System;

public class OSNotificationOpenedResult { }

public class OneSignal
{
	public enum OSInFocusDisplayOption { None, InAppAlert, Notification }

	public delegate void NotificationOpened(OSNotificationOpenedResult result);

	public static OSInFocusDisplayOption inFocusDisplayType;

	public static Builder StartInit(string appId) => new Builder(appId);

	public class Builder
	{
		readonly string appId;
		public Builder(string appId) { this.appId = appId; }
		/// <summary>No notification arrives here, so the handler is never called.</summary>
		public Builder HandleNotificationOpened(NotificationOpened handler) => this;
		public void EndInit() => Console.WriteLine("push notifications started: " + appId);
	}
}
