/*
 * Waits a short delay, then signals completion. Start inserts one callback at waitDelay seconds
 * (0.1 by default) that sends onCompleteEvent. Update stays Running until that event changes
 * state.
 */
using BehaviourMachine;
using DG.Tweening;
using UnityEngine;

public class BonusContainerIdleNode : ActionNode 
{
    [SerializeField]
    public FsmEvent onCompleteEvent;

    [SerializeField]
    public float waitDelay = 0.1f;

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
    }

    public override void OnDisable () 
    {
    }

    public override void Start () 
    {
        Sequence showSequence = DOTween.Sequence ().InsertCallback(waitDelay, delegate() 
        {
            blackboard.SendEvent(this.onCompleteEvent.id);
        });
    }

    public override void End () 
    {
    }
}
