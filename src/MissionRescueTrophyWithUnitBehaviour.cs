/*
 * Gives a mission one point for each trophy of a chosen group that is collected while the player's
 * selected unit is a chosen unit. Both values come from the constructor. StartMission adds four
 * event subscriptions and EndMission removes them. Only the trophy handler changes progress.
 */
using UnityEngine;

public class MissionRescueTrophyWithUnitBehaviour : MissionBehaviour 
{
	private UnitType unitType;
	private TrophyGroupType trophyGroupType;
	private GameSession currentGameSession;
	
	/// <summary>
	/// The unit and group set here are checked together on every trophy event.
	/// </summary>
	public MissionRescueTrophyWithUnitBehaviour(UnitType unitType, TrophyGroupType trophyGroupType)
	{
		this.unitType = unitType;
		this.trophyGroupType = trophyGroupType;
	}

	#region implemented abstract members of MissionBehaviour
	public override void StartMission (Mission mission)
	{
		base.StartMission (mission);
		EventDispatcher.Instance.AddListener<UnitCrossStreetEvent> (OnUnitCrossStreetEventHandler, ListnerPriority.Low);
		EventDispatcher.Instance.AddListener<GameSessionStartEvent> (OnGameSessionStartEventHandler, ListnerPriority.Normal);
		EventDispatcher.Instance.AddListener<GameSessionStopEvent> (OnGameSessionStopEventHandler, ListnerPriority.Normal);
		EventDispatcher.Instance.AddListener<GetTrophyEvent> (OnGetTrophyEventHandler, ListnerPriority.Normal);
	}

	public override void EndMission (Mission mission)
	{
		base.EndMission (mission);
		EventDispatcher.Instance.RemoveListener<UnitCrossStreetEvent> (OnUnitCrossStreetEventHandler, ListnerPriority.Low);
		EventDispatcher.Instance.RemoveListener<GameSessionStartEvent> (OnGameSessionStartEventHandler, ListnerPriority.Normal);
		EventDispatcher.Instance.RemoveListener<GameSessionStopEvent> (OnGameSessionStopEventHandler, ListnerPriority.Normal);
		EventDispatcher.Instance.RemoveListener<GetTrophyEvent> (OnGetTrophyEventHandler, ListnerPriority.Normal);
		this.currentGameSession = null;
	}
	#endregion

	protected virtual void OnUnitCrossStreetEventHandler(UnitCrossStreetEvent unitCrossStreetEvent)
	{
	}

	protected virtual void OnGameSessionStopEventHandler(GameSessionStopEvent gameSessionStopEvent)
	{
	}

	protected virtual void OnGameSessionStartEventHandler(GameSessionStartEvent gameSessionStartEvent)
	{
		this.currentGameSession = gameSessionStartEvent.GameSessionController.ActiveSession;
	}

	protected virtual void OnGetTrophyEventHandler(GetTrophyEvent getTrophyEvent)
	{
		// The selected unit is read from the current player profile through the game session
		// service when the trophy arrives, not from the session captured at its start.
		if (IWService<GameSessionService, GameSessionController>.Instance.Manager.CurrentPlayerProfile.SelectedUnit == this.unitType && getTrophyEvent.CurrentTrophy.TrophyGroupType == this.trophyGroupType) {
			// Progress is clamped to TargetPoints, so trophies beyond the target are not counted.
			ActiveMission.CurrentPoints++;
			UpdateMission (ActiveMission);
		}
	}
}
