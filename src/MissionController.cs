/*
 * Routes mission start and end events to the behaviour registered for each mission. Init supplies
 * a map from mission Uid to behaviour. While enabled, the controller forwards each event to the
 * behaviour stored under the event mission's Uid. On disable it stops listening and ends every
 * behaviour. The object survives scene loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionController : MonoBehaviour
{
	/// <summary>
	/// Keyed by mission Uid; events for a Uid that is not in the map are ignored.
	/// </summary>
	private Dictionary<string, MissionBehaviour> missionsTriggers;
	
	/// <summary>
	/// Must run before the component is disabled or a mission event arrives, because the map is
	/// read without a null check.
	/// </summary>
	public virtual void Init(Dictionary<string, MissionBehaviour> missionsTriggers)
	{
		this.missionsTriggers = missionsTriggers;
	}

	protected virtual void Awake()
	{
		DontDestroyOnLoad (this);
	}

	protected virtual void OnEnable()
	{
		EventDispatcher.Instance.AddListener<MissionStartEvent> (OnMissionStartEventHandler, ListnerPriority.Normal);
		EventDispatcher.Instance.AddListener<MissionEndEvent> (OnMissionEndEventHandler, ListnerPriority.Normal);
	}

	protected virtual void OnDisable()
	{
		EventDispatcher.Instance.RemoveListener<MissionStartEvent> (OnMissionStartEventHandler, ListnerPriority.Normal);
		EventDispatcher.Instance.RemoveListener<MissionEndEvent> (OnMissionEndEventHandler, ListnerPriority.Normal);
		// Each behaviour is ended with a null mission, so its event listeners are removed even
		// though no particular mission finished.
		foreach (var keyValue in missionsTriggers)
		{
			keyValue.Value.EndMission (null);
		}
	}
	
	protected virtual void OnMissionStartEventHandler(MissionStartEvent missionStartEvent)
	{
		// Null missions are skipped; MissionsManager raises a start event with null when no
		// replacement mission is left.
		if (missionStartEvent.CurrentMission != null && missionsTriggers.ContainsKey (missionStartEvent.CurrentMission.Uid))
		{
			missionsTriggers[missionStartEvent.CurrentMission.Uid].StartMission(missionStartEvent.CurrentMission);
		}
	}

	protected virtual void OnMissionEndEventHandler(MissionEndEvent missionEndEvent)
	{
		if (missionEndEvent.CurrentMission != null && missionsTriggers.ContainsKey(missionEndEvent.CurrentMission.Uid))
		{
			missionsTriggers[missionEndEvent.CurrentMission.Uid].EndMission(missionEndEvent.CurrentMission);
		}
	}
}
