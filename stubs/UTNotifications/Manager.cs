// Stand-in for UTNotifications (UTNotifications.Manager): only what the game calls. Scheduled notifications are kept in a list and logged; none is shown. While notifications are disabled, scheduling keeps nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UTNotifications
{
    public class ScheduledNotification
    {
        public int Id;
        public string Text;
        public DateTime TriggerAt;
        public string NotificationProfile;
    }

    public class Manager
    {
        const string EnabledKey = "UTNotifications.Enabled";
        static Manager instance;

        /// <summary>The notifications waiting to be shown, by id.</summary>
        public readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();

        public static Manager Instance
        {
            get { return instance ?? (instance = new Manager()); }
        }

        public bool Initialize(bool willHandleReceivedNotifications)
        {
            Debug.Log("[UTNotifications] Initialize");
            return true;
        }

        public void ScheduleNotification(int triggerInSeconds, string title, string text, int id, IDictionary<string, string> userData = null, string notificationProfile = null)
        {
            if (!NotificationsEnabled())
            {
                Debug.Log("[UTNotifications] disabled: " + id + " not scheduled");
                return;
            }
            Scheduled.RemoveAll(n => n.Id == id);
            Scheduled.Add(new ScheduledNotification { Id = id, Text = text, TriggerAt = DateTime.Now.AddSeconds(triggerInSeconds), NotificationProfile = notificationProfile });
            Debug.Log("[UTNotifications] scheduled " + id + " in " + triggerInSeconds + " s: " + title + " / " + text);
        }

        public void CancelNotification(int id)
        {
            if (Scheduled.RemoveAll(n => n.Id == id) > 0)
            {
                Debug.Log("[UTNotifications] cancelled " + id);
            }
        }

        /// <summary>Kept in PlayerPrefs, as the plugin keeps it between runs; on by default.</summary>
        public bool NotificationsEnabled()
        {
            return !PlayerPrefs.HasKey(EnabledKey) || PlayerPrefs.GetString(EnabledKey) == "1";
        }

        public void SetNotificationsEnabled(bool enabled)
        {
            PlayerPrefs.SetString(EnabledKey, enabled ? "1" : "0");
            PlayerPrefs.Save();
        }
    }
}
