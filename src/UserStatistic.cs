/*
 * Named integer counters stored in a dictionary. Every accessor creates a missing key, so reading
 * a stat also adds it with value 0. RRUserStatisticKey lists key strings used with it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;

[Serializable]
public class UserStatistic
{
    private Dictionary<string, int> stats = new Dictionary<string, int>();

    #region public fields
    public Dictionary<string, int> Stats
    {
        get { return stats; }
        set { stats = value; }
    }
    #endregion

    #region public methods
    public int GetStat(string uid)
    {
        if (!stats.ContainsKey(uid))
        {
            stats.Add(uid, 0);
        }
        
        return stats[uid];
    }

    public void SetStat(string uid, int val)
    {
        if (!stats.ContainsKey(uid))
        {
            stats.Add(uid, 0);
        }
        
        stats[uid] = val;
    }
    /// <summary>
    /// A missing key starts at 0, so the first call stores val.
    /// </summary>
    public void IncreseStat(string uid, int val)
    {
        if (!stats.ContainsKey(uid))
        {
            stats.Add(uid, 0);
        }
        
        stats[uid] += val;
    }

    /// <summary>
    /// A missing key is stored as -val. For example, decreasing an absent stat by 3 leaves -3.
    /// </summary>
    public void DecreseStat(string uid, int val)
    {
        if (!stats.ContainsKey(uid))
        {
            stats.Add(uid, -val);
        }
        else
        {
            stats[uid] -= val;
        }
    }

    public void RemoveKey(string uid)
    {
        if (stats.ContainsKey(uid))
        {
            stats.Remove(uid);
        }
    }
    #endregion
}

public class RRUserStatisticKey
{
    public const string OrdersPlayedCount = "orders.played.count";
    public const string OrdersCompleted = "orders.completed";
    public const string OrdersCompletedForRegion = "orders.completed.for";
    public const string OrdersCanceled = "orders.canceled";

    /// <summary>
    /// The same string as the key that ProfileManager.CheckMigration writes the migrated completion
    /// count to.
    /// </summary>
    public const string MissionsCompleted = "missions.completed";

    public const string TrophiesSaved = "trophies.saved";

}
