/*
 * Returns the bonus object to the pool as soon as this node is enabled, before Start runs. Update
 * stays Running, and no other method uses the cached controller.
 */
using BehaviourMachine;
using DG.Tweening;
using UnityEngine;

public class BonusEndNode : ActionNode 
{
    private BonusController bonusController;

    public override Status Update () 
    {
        return Status.Running;
    }

    public override void Awake () 
    {
        this.bonusController = base.self.GetComponent<BonusController>();
    }

    public override void OnEnable () 
    {
        IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(base.self);
    }

    public override void OnDisable () 
    {
    }

    public override void Start () 
    {
    }

    public override void End () 
    {
    }
}
