/*
 * Action node for hiding a trophy: enabling it hands its object straight back to the pool. Update
 * keeps reporting Running, so the node never finishes by itself. The TrophyController is cached in
 * Awake.
 */
using UnityEngine;
using BehaviourMachine;

public class TrophyHideNode : ActionNode {

    private TrophyController trophyController;

    private TrophyHideAnimationBehaviour trophyHideAnimationBehaviour;

    public override Status Update()
    {
        return Status.Running;
    }

    public override void Awake()
    {
        trophyController = self.GetComponent<TrophyController>();
    }

    public override void OnEnable()
    {
        IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(self);
    }

    public override void OnDisable()
    {
    }

    public override void Start()
    {
    }

    public override void End()
    {
    }

    protected virtual void OnStateExitEventHandler(AnimatorStateInfo animatorStateInfo) {
        IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(self);
    }
}
