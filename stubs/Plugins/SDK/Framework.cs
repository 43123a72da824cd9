// Stand-in for the publisher SDK (headless): device services. No vibration; notifications are kept and logged.
using System.Collections.Generic;

namespace galrerel
{
	public static class Framework
	{
		/// <summary>The local notifications scheduled and not removed.</summary>
		public static readonly List<(string title, string text, string sound, string icon, int delaySeconds)> Notifications = new List<(string, string, string, string, int)>();

		public static bool IsVibraSupported()
		{
			return false;
		}

		public static void RequestNotificationPermission()
		{
			UnityEngine.Debug.Log("Framework: notification permission requested");
		}

		public static void RemoveAllNotifications()
		{
			Notifications.Clear();
			UnityEngine.Debug.Log("Framework: all notifications removed");
		}

		public static void ScheduleNotification(string title, string text, string sound, string icon, bool playSound, int delaySeconds)
		{
			Notifications.Add((title, text, sound, icon, delaySeconds));
			UnityEngine.Debug.Log("Framework: notification in " + delaySeconds + " s: " + title + " - " + text);
		}
	}
}
