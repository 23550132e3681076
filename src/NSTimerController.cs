/*
 * Counts one named timer in unscaled real time, reports its remaining ticks to its NSTimerManager
 * each frame, and completes itself once the target is reached. StartTimer must be called first,
 * because Update and StopTimer use the manager it stores.
 */
using UnityEngine;
using System;

public class NSTimerController : MonoBehaviour
{
    [SerializeField]
    private string uid;
    [SerializeField]
    private long elapsedTicks;
    [SerializeField]
    private long targetTicks;

    private float currentTime;
    private float timeSinceStartup;

    private NSTimerManager timerManager;

    public string Uid
    {
        get
        {
            return uid;
        }
        set
        {
            uid = value;
        }
    }

    public NSTimerManager TimerManager
    {
        get
        {
            return timerManager;
        }
        set
        {
            timerManager = value;
        }
    }

    public virtual void StartTimer(NSTimerManager timerManager, string uid, long ticks)
    {
        targetTicks = ticks;

        this.timerManager = timerManager;
        this.uid = uid;

        currentTime = 0F;
        elapsedTicks = 0;
        timeSinceStartup = Time.unscaledTime;
    }

    public virtual void StopTimer()
    {
        // Marks the timer as finished before the manager removes and destroys this component.
        elapsedTicks = targetTicks;
        timerManager.StopTimer(this);
    }

    public virtual void CompleteTimer()
    {
        StopTimer();
        timerManager.CompleteTimer(this);
    }

    public virtual long GetRemainTicks()
    {
        return targetTicks - elapsedTicks;
    } 

    public virtual void Update()
    {
        if(elapsedTicks <= targetTicks)
        {
            // Adds the unscaled seconds since the previous frame, so changes to Time.timeScale do
            // not slow or pause the count.
            currentTime += Time.unscaledTime - timeSinceStartup;
            timeSinceStartup = Time.unscaledTime;
            // A tick is 100 ns, so 1.5 seconds of counting gives 15,000,000 ticks.
            elapsedTicks = TimeSpan.FromSeconds(currentTime).Ticks;
            timerManager.UpdateTimer(this);
            if(elapsedTicks >= targetTicks)
            {
                CompleteTimer();
            }
        }
    }

    public virtual string GetFormatedTime()
    {
        TimeSpan span = TimeSpan.FromTicks(GetRemainTicks());
        // Pads seconds below ten: 65 seconds remaining gives "1:05" and 75 seconds gives "1:15".
        if (span.Seconds < 10)
        {
            return string.Format("{0}:0{1}", (int)span.TotalMinutes, span.Seconds);
        }

        return string.Format("{0}:{1}", (int)span.TotalMinutes, span.Seconds);
    }
   
}
