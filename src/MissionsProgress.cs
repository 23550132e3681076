/*
 * Tracks mission points per mission uid and uses -1 as the marker for a claimed mission.
 * IsComplete and IsClaimed read this map. ClaimMission writes the marker, and UpdateProgress
 * overwrites the entry with the mission's current points.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;

[Serializable]
public class MissionsProgress
{
    private Dictionary<string, int> progress = new Dictionary<string, int>();

    #region public fields
    public Dictionary<string, int> Progress
    {
        get { return progress; }
        set { progress = value; }
    }
    #endregion

    #region public methods
    public virtual void UpdateProgress(Mission mission)
    {
        if (progress.ContainsKey(mission.Uid))
        {
            progress[mission.Uid] = mission.CurrentPoints;
        }
        else
        {
            progress.Add(mission.Uid, mission.CurrentPoints);
        }
    }

    /// <summary>
    /// An unknown uid returns 0 without adding an entry.
    /// </summary>
    public virtual int GetProgress(string missionUid)
    {
        if (progress.ContainsKey(missionUid))
        {
            return progress[missionUid];
        }

        return 0;
    }

    public virtual bool IsComplete(Mission mission)
    {
        if (progress.ContainsKey(mission.Uid))
        {
            // A claimed mission counts as complete even though -1 is below any positive target.
            // For example, with a target of 10, a stored 12 and a stored -1 both give true.
            return progress[mission.Uid] >= mission.TargetPoints || progress[mission.Uid] == -1;
        }

        return false;
    }

    public virtual bool IsClaimed(Mission mission)
    {
        if (progress.ContainsKey(mission.Uid))
        {
            return progress[mission.Uid] == -1;
        }
        
        return false;
    }

    public virtual void ClaimMission(Mission mission)
    {
        if (progress.ContainsKey(mission.Uid))
        {
            progress[mission.Uid] = -1;
        }
        else
        {
            progress.Add(mission.Uid, -1);
        }
    }
    #endregion
}
