// Stand-in for the local-notification plugin: it keeps and logs what is scheduled and cancelled;
// nothing is ever shown, and the app is never launched from a notification.
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
	public enum AndroidSmallIcon
	{
		Crystal
	}

	static readonly List<int> scheduledIds = new();
	static readonly List<string> sent = new();

	static LocalNotification()
	{
		EngineHost.ResetEvent += () => { scheduledIds.Clear(); sent.Clear(); };
	}

	/// <summary>Ids scheduled and not cancelled.</summary>
	public static IReadOnlyList<int> ScheduledIds => scheduledIds;
	/// <summary>Every notification sent, as "id in N s: title / text".</summary>
	public static IReadOnlyList<string> Sent => sent;

	public static void CancelAllNotifications()
	{
		scheduledIds.Clear();
		Debug.Log("[Notifications] all cancelled");
	}

	public static void CancelNotification(int id)
	{
		scheduledIds.Remove(id);
		Debug.Log("[Notifications] cancelled " + id);
	}

	public static bool IsLaunchedFromNotification() => false;

	public static void SendNotification(int id, long delaySeconds, string title, string message, AndroidSmallIcon smallIcon, Texture2D bigIcon)
	{
		scheduledIds.Add(id);
		var n = id + " in " + delaySeconds + " s: " + title + " / " + message;
		sent.Add(n);
		Debug.Log("[Notifications] scheduled " + n + " (" + smallIcon + ", " + (bigIcon == null ? "no icon" : bigIcon.name) + ")");
	}
}
