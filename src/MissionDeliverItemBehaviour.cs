/// <summary>
/// Mission that earns one point for each completed game session whose current order carries the
/// item type given to the constructor. StartMission subscribes to street-crossing, session-start
/// and session-stop events, and EndMission removes all three and clears the stored session. On a
/// stop event the session has to be in the Completed state and its CurrentOrder.OrderItemType has
/// to equal the stored type. Only then does CurrentPoints go up by one, with UpdateMission saving
/// it. A completed session with another item type leaves progress unchanged, and the start handler
/// keeps the session that the street-crossing handler reads.
/// </summary>
public class MissionDeliverItemBehaviour : MissionBehaviour
{
    private OrderItemType itemType;
    private GameSession currentGameSession;

    public MissionDeliverItemBehaviour (OrderItemType itemType)
    {
        this.itemType = itemType;
    }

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

        currentGameSession = null;
    }

    protected virtual void OnUnitCrossStreetEventHandler (UnitCrossStreetEvent unitCrossStreetEvent)
    {
        if (currentGameSession.CurrentOrder.CurrentStreetsAmount == currentGameSession.CurrentOrder.TargetStreetsAmount) {


        }

    }

    protected virtual void OnGameSessionStopEventHandler (GameSessionStopEvent gameSessionStopEvent)
    {

        if (gameSessionStopEvent.GameSessionController.ActiveSession.CurrentState == GameSessionState.Completed) {
            if(gameSessionStopEvent.GameSessionController.ActiveSession.CurrentOrder.OrderItemType == itemType)
            {
                ActiveMission.CurrentPoints++;
                
                UpdateMission(ActiveMission);
            }
        }

    }

    protected virtual void OnGameSessionStartEventHandler (GameSessionStartEvent gameSessionStartEvent)
    {
        currentGameSession = gameSessionStartEvent.GameSessionController.ActiveSession;
    }
}
