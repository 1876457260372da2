// Stand-in for UTNotifications.Manager (UTNotifications plug-in): keeps and prints the scheduled local notifications.
using System;
using System.Collections.Generic;

namespace UTNotifications
{
    /// <summary>
    /// Notifications are only kept as log text, and none is ever shown; Initialize ignores its
    /// arguments.
    /// </summary>
    public class Manager
    {
        public static Manager Instance { get; } = new Manager();

        private readonly List<string> Scheduled = new List<string>();

        public void Initialize(bool willHandleReceivedNotifications, int startId, bool incrementalId)
        {
        }

        public void ScheduleNotification(DateTime triggerDateTime, string title, string text, int id, string notificationProfile = null)
        {
            string notification = string.Format("{0} #{1}: {2} in {3:0} s", title, id, text, (triggerDateTime - DateTime.Now).TotalSeconds);
            Scheduled.Add(notification);
            UnityEngine.Debug.Log("Notification scheduled: " + notification);
        }

        public void CancelAllNotifications()
        {
            UnityEngine.Debug.Log("Notifications cancelled: " + Scheduled.Count);
            Scheduled.Clear();
        }
    }
}
