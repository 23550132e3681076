/*
 * Gives a mission one point each time a unit starts slowing down, counted from StartMission until
 * EndMission.
 */
using UnityEngine;

public class MissionRunStopBehaviour : MissionBehaviour 
{	
	#region implemented abstract members of MissionBehaviour

	public override void StartMission (Mission mission)
	{
		base.StartMission (mission);
		EventDispatcher.Instance.AddListener<UnitSlowDownStartEvent> (OnUnitSlowDownStartEvent, ListnerPriority.Normal);
	}

	public override void EndMission (Mission mission)
	{
		base.EndMission (mission);
		EventDispatcher.Instance.RemoveListener<UnitSlowDownStartEvent> (OnUnitSlowDownStartEvent, ListnerPriority.Normal);
	}

	#endregion

	protected virtual void OnUnitSlowDownStartEvent(UnitSlowDownStartEvent unitSlowDownStartEvent)
	{
		ActiveMission.CurrentPoints++;
		UpdateMission (ActiveMission);
	}
}
