/*
 * Owns the running timers as NSTimerController components on its own object and mirrors their
 * remaining time into NSTimersData stored on the player profile. Start loads that data, or creates
 * empty data, and restarts a controller for each saved timer. Each frame a controller pushes its
 * remaining ticks through UpdateTimer, and stopping a timer removes it from both the list and the
 * saved data.
 */
using UnityEngine;
using System.Collections.Generic;

public class NSTimerManager : MonoBehaviour
{
    private NSTimersData currentTimersData;
    public List<NSTimerController> activeTimerControllers = new List<NSTimerController>();

    public NSTimersData CurrentTimersData
    {
        get
        {
            return currentTimersData;
        }
        set
        {
            currentTimersData = value;
        }
    }

    public List<NSTimerController> ActiveTimerControllers
    {
        get
        {
            return activeTimerControllers;
        }
        set
        {
            activeTimerControllers = value;
        }
    }

    protected virtual void Start()
    {
        DontDestroyOnLoad(gameObject);

        CurrentTimersData = ProfileService.Instance.Manager.Profile.TimersData;
        if(CurrentTimersData == null)
        {
            CurrentTimersData = new NSTimersData();
        }

        // Each saved timer restarts from its stored remainder minus the wall-clock time since its
        // last save, so timers keep counting while the game is closed.
        ResumeCurrentTimers();
    }

    public void OnApplicationPause(bool state)
    {
        if(state == true)
        {
        }
        else
        {
            // On resume, each controller restarts with the saved remaining ticks minus the
            // wall-clock time since its last save, so time spent paused also counts.
            foreach (NSTimerController controller in ActiveTimerControllers)
            {
                controller.StartTimer(this, controller.Uid, CurrentTimersData.GetRemainTickForTimer(controller.Uid));
            }
        }
    }

    public virtual void ResumeCurrentTimers()
    {
        foreach (KeyValuePair<string, long> item in CurrentTimersData.TimersData)
        {
            RegisterTimer(item.Key, CurrentTimersData.GetRemainTickForTimer(item.Key));
        }
    }

    protected virtual NSTimerController RegisterTimer(string uid, long targetTicks)
    {
        var controller = gameObject.AddComponent<NSTimerController>();
        controller.StartTimer(this, uid, targetTicks);
        ActiveTimerControllers.Add(controller);
        return controller;
    }

    protected virtual void UnRegisterTimer(NSTimerController timerController)
    {
        ActiveTimerControllers.Remove(timerController);
        // Clears both the remaining-ticks entry and the save-time entry, so a stopped timer is not
        // restored on the next Start.
        CurrentTimersData.TimersData.Remove(timerController.Uid);
        CurrentTimersData.TimersSaveTicksData.Remove(timerController.Uid);
        Destroy(timerController);
    }

    public virtual void StartTimer(string uid, long targetTicks)
    {
        // Ignores a uid that already has a running controller, so starting the same timer twice
        // keeps the first one.
        if (GetTimerController(uid) == null)
        {
            var cnt = RegisterTimer(uid, targetTicks);
        }
    }

    public virtual NSTimerController GetTimerController(string uid)
    {
        foreach(NSTimerController controller in ActiveTimerControllers)
        {
            if(uid == controller.Uid)
            {
                return controller;
            }
        }
        return null;
    }
    public virtual void CompleteTimer(NSTimerController timerController)
    {
    }

    public virtual void StopTimer(NSTimerController timerController)
    {
        UnRegisterTimer(timerController);
    }

    public virtual void UpdateTimer(NSTimerController timerController)
    {
        CurrentTimersData.UpdateTimerData(timerController.Uid, timerController.GetRemainTicks());
        ProfileService.Instance.Manager.Profile.TimersData = CurrentTimersData;
    }
}
