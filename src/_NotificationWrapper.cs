/*
 * Static helpers that schedule and cancel local notifications by ID through UTNotifications.
 */
using UnityEngine;

public class NotificationWrapper : MonoBehaviour
{
	public enum Types
	{
		Default,
		Alert,
		Wheel,
		Coin,
	}

	public static void Notification( int triggerinSeconds, string title, string text, int id, Types type = Types.Default )
	{
		// The type is passed as its lowercase name, e.g. Alert becomes alert.
		UTNotifications.Manager.Instance.ScheduleNotification( triggerinSeconds, title, text, id, null, type.ToString().ToLower() );
	}

	public static void CancelNotification( int id )
	{
		UTNotifications.Manager.Instance.CancelNotification( id );
	}
}
