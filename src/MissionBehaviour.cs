/*
 * Base for mission logic. StartMission records the active mission, and UpdateMission saves its
 * progress in the profile and, once it is complete, reports the matching platform achievement at
 * 100 percent. Subclasses override Start and End to hook game events.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class MissionBehaviour
{
    private Mission activeMission;

    public Mission ActiveMission {
        get { return activeMission; }
        set { activeMission = value; }
    }

    public virtual void StartMission (Mission mission)
    {
        activeMission = mission;

    }

    public virtual void EndMission (Mission mission)
    {



    }

    public virtual void UpdateMission (Mission mission)
    {

        ProfileService.Current.MissionsProgress.UpdateProgress (mission);

        // Reported only for missions with an entry in the config's achievement map and only while
        // a local user is signed in; the callback just logs.
        if(mission.IsComplete && IWService<ConfigService, RRConfig>.Instance.Manager.AndroidAchivementUids.ContainsKey(mission.Uid) && Social.localUser.authenticated)
        {
            Social.ReportProgress(IWService<ConfigService, RRConfig>.Instance.Manager.AndroidAchivementUids[mission.Uid], 100d, delegate (bool state) {
                Debug.Log ("[Social] progress reported");
            });
        }
    }

    /// <summary>
    /// The finalizer goes through EndMission with a null mission, so a subclass's override of
    /// EndMission runs as well.
    /// </summary>
    ~MissionBehaviour ()
    {
        EndMission (null);
    }

}
