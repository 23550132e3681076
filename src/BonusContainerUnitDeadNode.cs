/*
 * Turns any unit-death broadcast into a state-machine event for the bonus container. The listener
 * exists only between OnEnable and OnDisable. While it is subscribed, each UnitDeadEvent sends
 * onUnitDeadEvent to the blackboard.
 */
using BehaviourMachine;
using DG.Tweening;
using UnityEngine;

public class BonusContainerUnitDeadNode : ActionNode 
{
    [SerializeField]
    public FsmEvent onUnitDeadEvent;
    private BonusContainerController bonusContainerController;

    public override Status Update () 
    {
        return Status.Running;
    }

    public override void Awake () 
    {
        this.bonusContainerController = base.self.GetComponent<BonusContainerController>();
    }

    public override void OnEnable () 
    {
        EventDispatcher.Instance.AddListener<UnitDeadEvent>(this.OnUnitDeadEventHandler);
    }

    public override void OnDisable () 
    {
        EventDispatcher.Instance.RemoveListener<UnitDeadEvent>(this.OnUnitDeadEventHandler);
    }

    public override void Start () 
    {
    }

    public override void End () 
    {
    }

    protected virtual void OnUnitDeadEventHandler (UnitDeadEvent unitDeadEvent) 
    {
        // The payload is not read, so a death of any unit triggers the event.
        blackboard.SendEvent(this.onUnitDeadEvent.id);
    }
}
