/*
 * Stores, for each timer uid, the remaining ticks and the local clock ticks at which that value
 * was saved, and works out how much remains after time spent away. UpdateTimerData writes both
 * entries together, and GetRemainTickForTimer subtracts the time passed since the save from the
 * stored remainder.
 */
using System;
using System.Collections.Generic;

public class NSTimersData
{
    private Dictionary<string, long> timersData = new Dictionary<string, long>();
    private Dictionary<string, long> timersSaveTicksData = new Dictionary<string, long>();

    public Dictionary<string, long> TimersData
    {
        get
        {
            return timersData;
        }
        set
        {
            timersData = value;
        }
    }

    public Dictionary<string, long> TimersSaveTicksData
    {
        get
        {
            return timersSaveTicksData;
        }
        set
        {
            timersSaveTicksData = value;
        }
    }

    public virtual long GetRemainTickForTimer(string uid)
    {
        if(TimersData.ContainsKey(uid))
        {
            long elapsedTicks = GetOfflineTimerTicks(uid);
            long cachedTick = TimersData[uid];
            // Clamps to zero once the offline time exceeds the remainder: 10 s stored and 4 s away
            // gives 6 s, while 10 s stored and 12 s away gives 0.
            if(cachedTick < elapsedTicks)
            {
                elapsedTicks = 0;
                cachedTick = 0;
            }
            return cachedTick - elapsedTicks;
        }
        // -1 marks a uid that has no saved entry.
        return -1;
    }

    public virtual long GetOfflineTimerTicks(string uid)
    {
        if(TimersSaveTicksData.ContainsKey(uid))
        {
            long cachedTick = TimersSaveTicksData[uid];
            long currentTimeTicks = GetCurrentTime();
            return (new DateTime(currentTimeTicks) - new DateTime(cachedTick)).Ticks;
        }
        // With no save time recorded, no offline time is subtracted.
        return 0L;
    }

    public virtual void UpdateTimerData(string uid, long remainTicks)
    {
        if (!timersData.ContainsKey(uid))
        {
            timersData.Add(uid, remainTicks);
        }
        else
        {
            timersData[uid] = remainTicks;
        }

        if (!timersSaveTicksData.ContainsKey(uid))
        {
            timersSaveTicksData.Add(uid, GetCurrentTime());
        }
        else
        {
            timersSaveTicksData[uid] = GetCurrentTime();
        }
    }

	public virtual long GetCurrentTime()
	{
		DateTime time = DateTime.Now;
		return time.Ticks;
	}
}
