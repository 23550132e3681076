/*
 * Keeps the local notification schedule in line with game timers. On start, pause and resume it
 * rebuilds one orders-ready notification timed to the longest remaining timer, plus one reminder
 * for each configured daily entry. After the rebuild, a pause registers the schedule with the
 * notifications manager, while start and resume clear it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RRLocalNotificationsListener : MonoBehaviour
{
    // Use this for initialization
    protected virtual void Start()
    {
        DontDestroyOnLoad(gameObject);
        UpdateNotifications();
        IWService<NSNotificationsService, NSNotficationsManager>.Instance.Manager.ClearNotification();
    }

    protected virtual void OnApplicationPause(bool state)
    {
        if (state)
        {
            UpdateNotifications();
            IWService<NSNotificationsService, NSNotficationsManager>.Instance.Manager.RegisterNotifications();
        }
        else
        {
            UpdateNotifications();
            IWService<NSNotificationsService, NSNotficationsManager>.Instance.Manager.ClearNotification();
        }
    }

    protected virtual void UpdateNotifications()
    {
        // Starting at -1 means that an empty timer list leaves this at -1, which sends the code to
        // the else branch.
        double maxSeconds = -1.0;

        foreach (NSTimerController timerController in IWService<NSTimerService, NSTimerManager>.Instance.Manager.ActiveTimerControllers)
        {
            TimeSpan timeSpan = TimeSpan.FromTicks(timerController.GetRemainTicks());
            double seconds = timeSpan.TotalSeconds;

            if (seconds > maxSeconds)
            {
                maxSeconds = seconds;
            }
        }

        // Id 0 is replaced each time, so at most one orders-ready entry exists. When no timer has
        // more than one second left, that entry is moved int.MaxValue seconds (about 68 years)
        // ahead rather than removed.
        if (maxSeconds > 1.0)
        {
            IWService<NSNotificationsService, NSNotficationsManager>.Instance.Manager.AddOrReplaceNotif(0, new NSLocalNotification()
            {
                AlertTitle = "Raccoon Pizza Rush",
                AlertBody = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("message.notif.orders.ready", "no text"),
                FireDate = DateTime.Now.AddSeconds(maxSeconds)
            });
        }
        else
        {
            IWService<NSNotificationsService, NSNotficationsManager>.Instance.Manager.AddOrReplaceNotif(0, new NSLocalNotification()
            {
                AlertTitle = "Raccoon Pizza Rush",
                AlertBody = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("message.notif.orders.ready", "no text"),
                FireDate = DateTime.Now.AddSeconds(int.MaxValue)
            });
        }

        // Each daily entry uses its key's hash code as its id and fires Value seconds from now.
        // Within a run, the same key therefore replaces its own earlier entry.
        foreach (KeyValuePair<string, long> kvp in IWService<ConfigService, RRConfig>.Instance.Manager.DailyLocalNotifications)
        {
            IWService<NSNotificationsService, NSNotficationsManager>.Instance.Manager.AddOrReplaceNotif(kvp.Key.GetHashCode(), new NSLocalNotification()
            {
                AlertTitle = "Raccoon Pizza Rush",
                AlertBody = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("message.notif.comeback.1", "no text"),
                FireDate = DateTime.Now.AddSeconds(kvp.Value)
            });
        }
    }
}
