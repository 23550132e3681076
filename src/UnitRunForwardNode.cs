/*
 * Drives a unit's run between streets. Each Update drains energy, accelerates and moves it toward
 * TargetPosition. On arrival it advances to the next street, refills energy and sets the Delivered
 * animation flag. Three events leave the node: restartEvent once the current order is delivered,
 * waitingRunEvent on a touch-down, and jumpEvent when the unit's body meets the back of a car.
 * Listeners are held only while the node is enabled.
 */
using BehaviourMachine;
using UnityEngine;

public class UnitRunForwardNode: ActionNode
{
    public FsmEvent waitingRunEvent;

    public FsmEvent jumpEvent;

    public FsmEvent restartEvent;
    
    private UnitController unitController;
    private InteractionBehaviour interactionBehaviour;

    private int cachedRunningAnimationHash = Animator.StringToHash("Running");
    private int cachedDeliveredAnimationHash = Animator.StringToHash("Delivered");

    public override Status Update()
    {
        // A delivered order stops and restarts the unit before anything moves this frame.
        if(IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.IsDelivered)
        {
            unitController.Stop();
            unitController.RestartUnit();
            blackboard.SendEvent(restartEvent.id);
        }
        else
        {
            unitController.CurrentUnit.Energy -= Time.deltaTime * unitController.CurrentUnit.EnergyDownSpeed;
            unitController.CurrentUnit.Speed += Time.deltaTime * 100;
            // Animation speed uses both speed and energy. With speed and energy each at half their
            // maximum, the result is 0.25 × 6 = 1.5; at full speed and energy it would be 6,
            // clamped to 3.
            unitController.RootAnimator.speed = Mathf.Clamp(unitController.CurrentUnit.Speed * unitController.CurrentUnit.Energy / (unitController.CurrentUnit.MaxSpeed * unitController.CurrentUnit.MaxEnergy) * 6, 0, 3);

            unitController.SpeedUp();

            unitController.RootAnimator.SetBool(cachedRunningAnimationHash, true);

            unitController.Move();
        
            if(unitController.IsReachedPosition())
            {
                unitController.ToNextStreet();
                // Energy drains on the way and is set straight to 1 on each arrival.
                unitController.CurrentUnit.Energy = 1;

                if(IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.IsDelivered)
                {
                    unitController.RootAnimator.SetBool(cachedDeliveredAnimationHash, true);
                }
                else
                {
                    unitController.RootAnimator.SetBool(cachedDeliveredAnimationHash, false);
                }

                // Delivery is read again after ToNextStreet, so the restart follows the order
                // state as it stands after the street change.
                if(IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.IsDelivered)
                {
                    unitController.Stop();
                    unitController.RestartUnit();
                    blackboard.SendEvent(restartEvent.id);
                }
            }
        }

        return Status.Success;
    }

    public override void Awake()
    {
        unitController = self.GetComponent<UnitController>();
        interactionBehaviour = self.GetComponent<InteractionBehaviour>();
    }

    public override void OnEnable()
    {
        EventDispatcher.Instance.AddListener<TouchDownGameFieldEvent>(OnTouchDownGameFieldEvent);
        interactionBehaviour.OnInteractEvent += OnInteractEventHandler;
        unitController.SetRoute(unitController.TargetPosition);
    }

    public override void OnDisable()
    {
         EventDispatcher.Instance.RemoveListener<TouchDownGameFieldEvent>(OnTouchDownGameFieldEvent);
        interactionBehaviour.OnInteractEvent -= OnInteractEventHandler;
    }
    

    public override void Start()
    {
        BeginRun();
    }

    public override void End()
    {
        EndRun();   
    }

    protected virtual void OnTouchDownGameFieldEvent(TouchDownGameFieldEvent gameEvent)
    {
        ToWatingRunState();
    }

    protected virtual void BeginRun()
    {
        unitController.SetRoute(unitController.TargetPosition);
        unitController.RootAnimator.SetBool(cachedRunningAnimationHash, true);
    }

    protected virtual void EndRun()
    {
        if (unitController.RootAnimator.isInitialized)
        {
            unitController.RootAnimator.SetBool(cachedRunningAnimationHash, false);
            unitController.RootAnimator.speed = 1;
        }
    }

    public virtual void ToWatingRunState()
    {
        blackboard.SendEvent(waitingRunEvent.id);
    }

    protected virtual void OnInteractEventHandler(InteractionTrigger source, InteractionTrigger target)
    {
        // Only a UnitBody trigger meeting a CarBack trigger counts; other pairs are ignored.
        if(source.InteractionTriggerType == InteractionTriggerType.UnitBody && target.InteractionTriggerType == InteractionTriggerType.CarBack)
        {
            blackboard.SendEvent(jumpEvent.id);
        }
    }
}
