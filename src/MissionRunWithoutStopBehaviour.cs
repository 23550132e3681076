/*
 * Counts streets crossed in a row without slowing down. Each crossing adds a point. A slow-down
 * start or a session stop resets the count to zero unless the mission is already complete, so the
 * target has to be reached in one unbroken stretch.
 */
using UnityEngine;

public class MissionRunWithoutStopBehaviour : MissionBehaviour 
{
	private GameSession currentGameSession;

	#region implemented abstract members of MissionBehaviour

	public override void StartMission (Mission mission)
	{
		base.StartMission (mission);
		EventDispatcher.Instance.AddListener<UnitCrossStreetEvent> (OnUnitCrossStreetEventHandler, ListnerPriority.Low);
		EventDispatcher.Instance.AddListener<GameSessionStartEvent> (OnGameSessionStartEventHandler, ListnerPriority.Normal);
		EventDispatcher.Instance.AddListener<GameSessionStopEvent> (OnGameSessionStopEventHandler, ListnerPriority.Normal);
		EventDispatcher.Instance.AddListener<GetTrophyEvent> (OnGetTrophyEventHandler, ListnerPriority.Normal);
		EventDispatcher.Instance.AddListener<UnitSlowDownStartEvent> (OnUnitSlowDownStartEvent, ListnerPriority.Normal);
	}

	public override void EndMission (Mission mission)
	{
		base.EndMission (mission);
		EventDispatcher.Instance.RemoveListener<UnitCrossStreetEvent> (OnUnitCrossStreetEventHandler, ListnerPriority.Low);
		EventDispatcher.Instance.RemoveListener<GameSessionStartEvent> (OnGameSessionStartEventHandler, ListnerPriority.Normal);
		EventDispatcher.Instance.RemoveListener<GameSessionStopEvent> (OnGameSessionStopEventHandler, ListnerPriority.Normal);
		EventDispatcher.Instance.RemoveListener<GetTrophyEvent> (OnGetTrophyEventHandler, ListnerPriority.Normal);
		EventDispatcher.Instance.RemoveListener<UnitSlowDownStartEvent> (OnUnitSlowDownStartEvent, ListnerPriority.Normal);
		this.currentGameSession = null;
	}
	#endregion

	protected virtual void OnUnitSlowDownStartEvent(UnitSlowDownStartEvent unitSlowDownStartEvent)
	{
		// With a target of 5, three crossings followed by a slow-down drop progress from 3 to 0.
		if (!ActiveMission.IsComplete)
		{
			ActiveMission.CurrentPoints = 0;
			UpdateMission (ActiveMission);
		}
	}

	protected virtual void OnUnitCrossStreetEventHandler(UnitCrossStreetEvent unitCrossStreetEvent)
	{
		// There is no completion check here; a finished mission stays at TargetPoints because
		// CurrentPoints is clamped.
		ActiveMission.CurrentPoints++;
		UpdateMission (ActiveMission);
	}

	protected virtual void OnGameSessionStopEventHandler(GameSessionStopEvent gameSessionStopEvent)
	{
		if (!ActiveMission.IsComplete)
		{
			// Ending a run also breaks the streak, so progress never carries over into the next
			// session.
			ActiveMission.CurrentPoints = 0;
			UpdateMission (ActiveMission);
		}
	}

	protected virtual void OnGameSessionStartEventHandler(GameSessionStartEvent gameSessionStartEvent)
	{
		this.currentGameSession = gameSessionStartEvent.GameSessionController.ActiveSession;
	}

	protected virtual void OnGetTrophyEventHandler(GetTrophyEvent getTrophyEvent)
	{
	}

}
