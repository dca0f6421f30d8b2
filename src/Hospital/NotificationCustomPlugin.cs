using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// The device's local notifications. There is no notification service here: scheduled
    /// notifications are kept in a list, which SaveValues writes to PlayerPrefs and the first use
    /// reads back, so a schedule survives a restart as the device's would. Nothing is shown.
    /// </summary>
    public static class NotificationCustomPlugin
    {
        /// <summary>
        /// One scheduled notification. The fire date is in UTC.
        /// </summary>
        public class ScheduledNotification
        {
            public int id;

            public string title;

            public string body;

            public DateTime fireDate;
        }

        private const string SCHEDULED_NOTIFICATIONS_KEY = "SCHEDULED_LOCAL_NOTIFICATIONS_JSON";

        private static List<ScheduledNotification> scheduled;

        /// <summary>
        /// The notifications waiting to fire, in the order they were scheduled.
        /// </summary>
        public static IReadOnlyList<ScheduledNotification> ScheduledNotifications
        {
            get { return GetScheduled(); }
        }

        /// <summary>
        /// Schedules a notification; one already scheduled under the same id is replaced.
        /// </summary>
        public static void ScheduleNotification(int id, string title, string body, DateTime fireDate)
        {
            List<ScheduledNotification> list = GetScheduled();
            list.RemoveAll(n => n.id == id);
            list.Add(new ScheduledNotification
            {
                id = id,
                title = title,
                body = body,
                fireDate = fireDate.ToUniversalTime()
            });
            Debug.Log(string.Format("Local notification {0} scheduled for {1:u}: {2}", id, fireDate.ToUniversalTime(), body));
        }

        public static void CancelNotification(int id)
        {
            GetScheduled().RemoveAll(n => n.id == id);
        }

        public static void CancelAllScheduledNotifications()
        {
            int count = GetScheduled().Count;
            GetScheduled().Clear();
            Debug.Log("Local notifications cancelled: " + count);
        }

        /// <summary>
        /// Writes the current schedule to PlayerPrefs.
        /// </summary>
        public static void SaveValues()
        {
            PlayerPrefs.SetString(SCHEDULED_NOTIFICATIONS_KEY, JsonConvert.SerializeObject(GetScheduled()));
            PlayerPrefs.Save();
        }

        private static List<ScheduledNotification> GetScheduled()
        {
            if (scheduled == null)
            {
                string json = PlayerPrefs.GetString(SCHEDULED_NOTIFICATIONS_KEY, string.Empty);
                if (!string.IsNullOrEmpty(json))
                {
                    try
                    {
                        scheduled = JsonConvert.DeserializeObject<List<ScheduledNotification>>(json);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogWarning("Saved local notifications could not be read: " + ex.Message);
                    }
                }
                if (scheduled == null)
                {
                    scheduled = new List<ScheduledNotification>();
                }
            }
            return scheduled;
        }
    }
}
