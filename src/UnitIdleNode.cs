/*
 * Brings a unit back to its start position and holds it there until a touch sends it running. On
 * enable it restarts the unit and routes it to StartPosition; if a running session already has its
 * order delivered, it stops that session. Update accelerates the unit toward the start. On arrival
 * it stops the unit and raises a ready-for-run event once. A later touch-up then sends runEvent
 * through the blackboard and raises a begin-run event. While the order is delivered, Update leaves
 * the unit where it is.
 */
using BehaviourMachine;
using UnityEngine;

public class UnitIdleNode: ActionNode
{
    [UnityEngine.SerializeField]
    
    public FsmEvent runEvent;

	private UnitController unitController;
    /// <summary>
    /// Both events are built once in Awake with this unit's controller and reused for every raise.
    /// </summary>
    private UnitBeginRunEvent cachedUnitBeginRunEvent;
    private UnitReadyForRunEvent cachedUnitReadyForRunEvent;

    /// <summary>
    /// Set on the first frame at the start position, so the ready event is raised only once per
    /// enable. It is also required before a touch can start a run.
    /// </summary>
    private bool isReachedPosition;

    private int cachedRunningAnimationHash = Animator.StringToHash("Running");

    public override void Awake()
    {
        unitController = self.GetComponent<UnitController>();
        cachedUnitBeginRunEvent = new UnitBeginRunEvent();
        cachedUnitBeginRunEvent.CurrentUnitController = unitController;
        cachedUnitReadyForRunEvent = new UnitReadyForRunEvent();
        cachedUnitReadyForRunEvent.CurrentUnitController = unitController;
    }
    
    public override void OnEnable()
    {
        EventDispatcher.Instance.AddListener<TouchUpGameFieldEvent>(OnTouchUpGameFieldEvent);
        unitController.RestartUnit();
        unitController.SetRoute(unitController.StartPosition);
        isReachedPosition = false;

        if( IWService<GameSessionService, GameSessionController>.Instance.Manager != null
        &&  IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentState == GameSessionState.Running
        &&  IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.IsDelivered)
        {
            IWService<GameSessionService, GameSessionController>.Instance.Manager.StopSession();
        }

        

    }

    public override void OnDisable()
    {
        EventDispatcher.Instance.RemoveListener<TouchUpGameFieldEvent>(OnTouchUpGameFieldEvent);
    }

    public override Status Update()
    {
        if (IWService<GameSessionService, GameSessionController>.Instance.Manager != null
        &&  IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.IsDelivered)
        {
            return Status.Success;
        }
        else if(unitController.IsReachedPosition())
        {
            unitController.Stop();
            unitController.RootAnimator.SetBool(cachedRunningAnimationHash, false);
            unitController.RootAnimator.speed = 1;

            if(!isReachedPosition)
            {
                isReachedPosition = true;
                EventDispatcher.Instance.Raise(cachedUnitReadyForRunEvent);
            }
        }
        else
        {
            unitController.RootAnimator.SetBool(cachedRunningAnimationHash, true);
            unitController.CurrentUnit.Speed += Time.deltaTime * 100;
            // Animation speed follows unit speed: Speed at half of MaxSpeed plays the run
            // animation at 1. Speed grows by 100 per second here.
            unitController.RootAnimator.speed = unitController.CurrentUnit.Speed / unitController.CurrentUnit.MaxSpeed * 2;
            unitController.Move();
        }

        return Status.Success;
    }

    public override void Start(){

    }

    protected virtual void OnTouchUpGameFieldEvent(TouchUpGameFieldEvent gameEvent)
    {
        // Touches are ignored under manual control, before the unit reaches the start, or once the
        // order is delivered.
        if(!unitController.IsManualControl && isReachedPosition && !IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.IsDelivered)
        {
            ToRunState();
        }
        else
        {
        }
    }

    public virtual void ToRunState()
    {
        if(IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.IsDelivered)
        {
            return;
        }

        unitController.RootAnimator.SetBool(cachedRunningAnimationHash, false);
        unitController.RootAnimator.speed = 1;
        blackboard.SendEvent(runEvent.id);
        cachedUnitBeginRunEvent.CurrentUnitController = unitController;
        EventDispatcher.Instance.Raise(cachedUnitBeginRunEvent);
    }

}
