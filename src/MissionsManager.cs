using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;


public class MissionsManager : DataStorageManager<Mission>, IMissionsManager
{
	private List<Mission> activeMissions = new List<Mission>();

	public List<Mission> GetMissionsForClaim()
	{
		List<Mission> missionsForClaim = new List<Mission>();
		foreach (var keyValue in ActiveMissions) 
		{
			if (keyValue != null && keyValue.IsComplete) {
				missionsForClaim.Add (keyValue);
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

	private MissionStartEvent cachedMissionStartEvent = new MissionStartEvent();
	private MissionEndEvent cachedMissionEndEvent = new MissionEndEvent();

	public virtual Mission CompleteMission(Mission prevMission)
	{
		cachedMissionEndEvent.CurrentMission = prevMission;
		EventDispatcher.Instance.Raise (cachedMissionEndEvent);

		int indexOfCompleteMission = ActiveMissions.IndexOf (prevMission);

		ActiveMissions [indexOfCompleteMission] = null;

		Mission nextMission = null;

		foreach (var keyValue in this.StorageItems) 
		{
			if (!ProfileService.Current.MissionsProgress.IsComplete (keyValue) && !ActiveMissions.Contains (keyValue)) {
				nextMission = keyValue;
				break;
			}
		} 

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
		foreach (var keyValue in ActiveMissions) 
		{
			cachedMissionEndEvent.CurrentMission = keyValue;
			EventDispatcher.Instance.Raise (cachedMissionEndEvent);
		}

		ActiveMissions.Clear ();
		for (int i = 0; i < amount; i++)
		{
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
		foreach (var keyValue in ActiveMissions) 
		{
			cachedMissionEndEvent.CurrentMission = keyValue;
			EventDispatcher.Instance.Raise (cachedMissionEndEvent);
		}
		ActiveMissions.Clear ();
	}

	public virtual void LoadActiveMissions(MissionsProgress missionsProgress)
	{
		Debug.Log ("LoadActiveMissions");
		ClearActiveMissions ();
		
		if (ActiveMissions.Count < 3) {
			foreach (var keyValue in StorageItems) {
				if (!missionsProgress.IsClaimed (keyValue) && !ActiveMissions.Contains (keyValue) && (ActiveMissions.Count < 3)) {
					keyValue.CurrentPoints = missionsProgress.GetProgress (keyValue.Uid);
					ActiveMissions.Add (keyValue);
					cachedMissionStartEvent.CurrentMission = keyValue;
					EventDispatcher.Instance.Raise (cachedMissionStartEvent);
				} else if (!missionsProgress.IsComplete (keyValue) && !ActiveMissions.Contains (keyValue) && (ActiveMissions.Count < 3)) {
					keyValue.CurrentPoints = missionsProgress.GetProgress (keyValue.Uid);
					ActiveMissions.Add (keyValue);
					cachedMissionStartEvent.CurrentMission = keyValue;
					EventDispatcher.Instance.Raise (cachedMissionStartEvent);
				}

				if (missionsProgress.IsComplete (keyValue) && IWService<NSSocialService, NSSocialManager>.Instance.Manager.IsAuthenticated &&
					IWService<ConfigService, RRConfig>.Instance.Manager.AndroidAchivementUids.ContainsKey (keyValue.Uid)) {
					Social.ReportProgress (IWService<ConfigService, RRConfig>.Instance.Manager.AndroidAchivementUids [keyValue.Uid], 100.0, (bool state) => {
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
