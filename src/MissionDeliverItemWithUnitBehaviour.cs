/*
 * Gives a mission one point for each game session that stops in the Completed state while the
 * order's item type and the player's selected unit both match the values passed to the
 * constructor. StartMission adds the event subscriptions and EndMission removes the same set, so
 * each start should be paired with an end. The session captured at session start is held until the
 * mission ends.
 */
using UnityEngine;

public class MissionDeliverItemWithUnitBehaviour : MissionBehaviour 
{	
	private UnitType unitType;
	private OrderItemType itemType;
	private GameSession currentGameSession;

	/// <summary>
	/// These two values are the match rules checked each time a session stops.
	/// </summary>
	public MissionDeliverItemWithUnitBehaviour(OrderItemType itemType, UnitType unitType)
	{
		this.itemType = itemType;
		this.unitType = unitType;
	}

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
		// Clearing the session means a restarted mission holds no session until the next session
		// start event.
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
		// All three checks read the stop event's controller at the moment of stopping; any other
		// state, item or unit adds nothing.
		if (gameSessionStopEvent.GameSessionController.ActiveSession.CurrentState == GameSessionState.Completed && gameSessionStopEvent.GameSessionController.ActiveSession.CurrentOrder.OrderItemType == this.itemType && gameSessionStopEvent.GameSessionController.CurrentPlayerProfile.SelectedUnit == this.unitType ) {
			// The clamp in CurrentPoints stops the count at TargetPoints, so later matching
			// sessions change nothing.
			ActiveMission.CurrentPoints++;
			UpdateMission (ActiveMission);
		}
	}

	protected virtual void OnGameSessionStartEventHandler(GameSessionStartEvent gameSessionStartEvent)
	{
		this.currentGameSession = gameSessionStartEvent.GameSessionController.ActiveSession;
	}


}
