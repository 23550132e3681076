/*
 * Keeps the list of active mission slots drawn from the stored mission definitions and tells
 * mission behaviours when a slot's mission begins or ends. Every change to a slot raises
 * MissionEndEvent for the old mission and MissionStartEvent for the new one. MissionController
 * listens for these and starts or stops the matching behaviour. Completion and claim state come
 * from the current profile's missions progress. Slots can hold null once no further mission is
 * available.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;


public class MissionsManager : DataStorageManager<Mission>, IMissionsManager
{
	/// <summary>
	/// Slot order matters: CompleteMission puts the replacement into the same index as the mission
	/// it replaces.
	/// </summary>
	private List<Mission> activeMissions = new List<Mission>();

	public List<Mission> GetMissionsForClaim()
	{
		List<Mission> missionsForClaim = new List<Mission>();
		foreach (var mission in ActiveMissions) 
		{
			// Null slots, which CompleteMission leaves when no mission remains, are skipped.
			if (mission != null && mission.IsComplete) {
				missionsForClaim.Add (mission);
			}
		}
		return missionsForClaim;
	}

	public int GetTotalMissionsCount()
	{
		return StorageItems.Count();
	}

	public List<Mission> ActiveMissions 
	{ 
		get { return activeMissions; } 
	}

	/// <summary>
	/// One event instance per type is reused, so listeners should read CurrentMission during Raise;
	/// the next raise overwrites it.
	/// </summary>
	private MissionStartEvent cachedMissionStartEvent = new MissionStartEvent();
	private MissionEndEvent cachedMissionEndEvent = new MissionEndEvent();

	public virtual Mission CompleteMission(Mission prevMission)
	{
		// The end event goes out before the slot changes, so the finished mission's behaviour
		// unsubscribes before a replacement starts.
		cachedMissionEndEvent.CurrentMission = prevMission;
		EventDispatcher.Instance.Raise (cachedMissionEndEvent);

		int indexOfCompleteMission = ActiveMissions.IndexOf (prevMission);

		// prevMission must be in ActiveMissions. Clearing its slot first drops it from the
		// Contains check below, so it can be chosen again if the profile does not mark it
		// complete.
		ActiveMissions [indexOfCompleteMission] = null;

		Mission nextMission = null;

		foreach (var mission in this.StorageItems) 
		{
			// Takes the first stored mission, in storage order, that the profile has not completed
			// and that no other slot holds.
			if (!ProfileService.Current.MissionsProgress.IsComplete (mission) && !ActiveMissions.Contains (mission)) {
				nextMission = mission;
				break;
			}
		} 

		// If nothing qualifies, the slot stays null and the start event below is raised with null,
		// which MissionController ignores.
		if (nextMission != null) 
		{
			nextMission.Restart ();

			Debug.Log ("[Mission] next: " + nextMission.ToString ());
		}

		ActiveMissions [indexOfCompleteMission] = nextMission;

		cachedMissionStartEvent.CurrentMission = nextMission;
		EventDispatcher.Instance.Raise (cachedMissionStartEvent);

		return nextMission;
	}

	public virtual void GenerateMissionsPack(int amount)
	{
		foreach (var mission in ActiveMissions) 
		{
			cachedMissionEndEvent.CurrentMission = mission;
			EventDispatcher.Instance.Raise (cachedMissionEndEvent);
		}

		ActiveMissions.Clear ();
		for (int i = 0; i < amount; i++)
		{
			// Always takes the first amount stored missions in storage order; ElementAt throws if
			// amount exceeds the number stored.
			Mission nextMission = StorageItems.ElementAt (i);
			nextMission.Restart ();
			ActiveMissions.Add (nextMission);
			cachedMissionStartEvent.CurrentMission = nextMission;
			EventDispatcher.Instance.Raise (cachedMissionStartEvent);
			
			Debug.Log ("[Mission] next: " + nextMission.ToString ());
		}
	}

	public virtual void ClearActiveMissions()
	{
		foreach (var mission in ActiveMissions) 
		{
			cachedMissionEndEvent.CurrentMission = mission;
			EventDispatcher.Instance.Raise (cachedMissionEndEvent);
		}
		ActiveMissions.Clear ();
	}

	public virtual void LoadActiveMissions(MissionsProgress missionsProgress)
	{
		Debug.Log ("LoadActiveMissions");
		// Clearing first ends every old behaviour and leaves the list empty, so the cap of three
		// below starts from zero.
		ClearActiveMissions ();
		
		if (ActiveMissions.Count < 3) {
			foreach (var mission in StorageItems) {
				// Missions that are not yet claimed come first, including completed ones waiting
				// to be claimed. Each added mission gets its saved progress, clamped to its
				// target.
				if (!missionsProgress.IsClaimed (mission) && !ActiveMissions.Contains (mission) && (ActiveMissions.Count < 3)) {
					mission.CurrentPoints = missionsProgress.GetProgress (mission.Uid);
					ActiveMissions.Add (mission);
					cachedMissionStartEvent.CurrentMission = mission;
					EventDispatcher.Instance.Raise (cachedMissionStartEvent);
				} else if (!missionsProgress.IsComplete (mission) && !ActiveMissions.Contains (mission) && (ActiveMissions.Count < 3)) {
					mission.CurrentPoints = missionsProgress.GetProgress (mission.Uid);
					ActiveMissions.Add (mission);
					cachedMissionStartEvent.CurrentMission = mission;
					EventDispatcher.Instance.Raise (cachedMissionStartEvent);
				}

				// This check is outside the cap, so every completed mission with a configured
				// achievement id is reported at 100 percent through Unity's Social API while the
				// player is authenticated.
				if (missionsProgress.IsComplete (mission) && IWService<NSSocialService, NSSocialManager>.Instance.Manager.IsAuthenticated &&
					IWService<ConfigService, RRConfig>.Instance.Manager.AndroidAchivementUids.ContainsKey (mission.Uid)) {
					Social.ReportProgress (IWService<ConfigService, RRConfig>.Instance.Manager.AndroidAchivementUids [mission.Uid], 100.0, (bool state) => {
						Debug.Log ("[Social] progress reported");
					});
				}
			}
		}
	}

	public virtual Mission GetMissionInfo(string missionUid)
	{
		return base.GetStorageItem (missionUid);
	}

	public virtual void ClaimMission(Mission mission)
	{
		ProfileService.Current.MissionsProgress.ClaimMission (mission);
	}

}
