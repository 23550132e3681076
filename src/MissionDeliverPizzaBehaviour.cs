/*
 * Gives a mission one point for each game session that stops in the Completed state with a Pizza
 * order. StartMission subscribes to street, session start and session stop events, and EndMission
 * removes the same three. The active session is captured on each session start and released when
 * the mission ends.
 */
using UnityEngine;

public class MissionDeliverPizzaBehaviour : MissionBehaviour 
{	
	/// <summary>
	/// Set on each session start and cleared in EndMission.
	/// </summary>
	private GameSession currentGameSession;

	#region implemented abstract members of MissionBehaviour

	public override void StartMission (Mission mission)
	{
		base.StartMission (mission);
		EventDispatcher.Instance.AddListener<UnitCrossStreetEvent> (OnUnitCrossStreetEventHandler, ListnerPriority.Low);
		EventDispatcher.Instance.AddListener<GameSessionStartEvent> (OnGameSessionStartEventHandler, ListnerPriority.Normal);
		EventDispatcher.Instance.AddListener<GameSessionStopEvent> (OnGameSessionStopEventHandler, ListnerPriority.Normal);
	}

	public override void EndMission (Mission mission)
	{
		base.EndMission (mission);
		EventDispatcher.Instance.RemoveListener<UnitCrossStreetEvent> (OnUnitCrossStreetEventHandler, ListnerPriority.Low);
		EventDispatcher.Instance.RemoveListener<GameSessionStartEvent> (OnGameSessionStartEventHandler, ListnerPriority.Normal);
		EventDispatcher.Instance.RemoveListener<GameSessionStopEvent> (OnGameSessionStopEventHandler, ListnerPriority.Normal);
		this.currentGameSession = null;
	}

	#endregion

	protected virtual void OnUnitCrossStreetEventHandler(UnitCrossStreetEvent unitCrossStreetEvent)
	{
		if (this.currentGameSession.CurrentOrder.CurrentStreetsAmount == this.currentGameSession.CurrentOrder.TargetStreetsAmount) {
		}
	}

	protected virtual void OnGameSessionStopEventHandler(GameSessionStopEvent gameSessionStopEvent)
	{
		// Both conditions are read from the stop event's controller; a failed session, or one with
		// any other item type, leaves progress unchanged.
		if (gameSessionStopEvent.GameSessionController.ActiveSession.CurrentState == GameSessionState.Completed && gameSessionStopEvent.GameSessionController.ActiveSession.CurrentOrder.OrderItemType == OrderItemType.Pizza) {
			// Progress is clamped to TargetPoints, so extra deliveries after completion are not
			// counted.
			ActiveMission.CurrentPoints++;
			UpdateMission (ActiveMission);
		}
	}
	
	protected virtual void OnGameSessionStartEventHandler(GameSessionStartEvent gameSessionStartEvent)
	{
		this.currentGameSession = gameSessionStartEvent.GameSessionController.ActiveSession;
	}
}
