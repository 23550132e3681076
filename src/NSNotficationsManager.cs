/*
 * Collects local notifications by id and hands them to the LocalNotifications scheduler; the
 * manager's object survives scene loads.
 */
using System.Collections.Generic;
using UnityEngine;
using Notifications;

public class NSNotficationsManager : MonoBehaviour
{
    private readonly Dictionary<int, NSLocalNotification> notifications = new Dictionary<int, NSLocalNotification>();

    protected virtual void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    #region API

    public virtual void AddOrReplaceNotif(int id, NSLocalNotification notification)
    {
        // Adding an id already present replaces its notification, so RegisterNotifications
        // schedules each id at most once.
        notifications[id] = notification;
    }

    public virtual void RegisterNotifications()
    {
        foreach (KeyValuePair<int, NSLocalNotification> pair in notifications)
        {
            LocalNotifications.Schedule(pair.Key, pair.Value.AlertTitle, pair.Value.AlertBody, pair.Value.FireDate);
        }
    }

    public virtual void ClearNotification()
    {
        // Cancels by the ids held here but keeps the stored notifications, so a later
        // RegisterNotifications schedules them again.
        foreach (int id in notifications.Keys)
        {
            LocalNotifications.Cancel(id);
        }
    }

    #endregion
}
