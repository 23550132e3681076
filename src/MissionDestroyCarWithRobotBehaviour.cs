/*
 * Gives a mission one point for every robot car-destruction event received between StartMission
 * and EndMission.
 */
using UnityEngine;

public class MissionDestroyCarWithRobotBehaviour : MissionBehaviour 
{	
	#region implemented abstract members of MissionBehaviour

	public override void StartMission (Mission mission)
	{
		base.StartMission (mission);
		EventDispatcher.Instance.AddListener<RobotDestroyCarEvent> (OnRobotDestroyCarEventHandler, ListnerPriority.Normal);
	}

	public override void EndMission (Mission mission)
	{
		base.EndMission (mission);
		EventDispatcher.Instance.RemoveListener<RobotDestroyCarEvent> (OnRobotDestroyCarEventHandler, ListnerPriority.Normal);
	}

	#endregion

	protected virtual void OnRobotDestroyCarEventHandler(RobotDestroyCarEvent robotDestroyCarEvent)
	{
		// There is no completion check here; the CurrentPoints clamp holds the value at
		// TargetPoints.
		ActiveMission.CurrentPoints++;
		UpdateMission (ActiveMission);
	}
}
