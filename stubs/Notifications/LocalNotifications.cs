// Stand-in for the device's local-notification service that NSNotficationsManager schedules with.
// A plain stand-in: nothing is shown. What is scheduled is kept (id, title, text, fire time) and
// written to the log; cancelling removes it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Notifications
{
    internal sealed class ScheduledNotification
    {
        public int Id;
        public string Title;
        public string Text;
        public DateTime FireDate;
    }

    public static class LocalNotifications
    {
        private static readonly Dictionary<int, ScheduledNotification> scheduled = new Dictionary<int, ScheduledNotification>();

        public static void Schedule(int id, string title, string text, DateTime fireDate)
        {
            scheduled[id] = new ScheduledNotification { Id = id, Title = title, Text = text, FireDate = fireDate };
            Debug.Log("[Notifications] scheduled " + id + " \"" + title + "\" \"" + text + "\" at " + fireDate.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        public static void Cancel(int id)
        {
            if (scheduled.Remove(id))
            {
                Debug.Log("[Notifications] cancelled " + id);
            }
        }
    }
}
