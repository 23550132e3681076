/*
 * Behaviour-tree action that triggers the ambulance's leave animation at normal speed. When the
 * leave state exits, it returns the ambulance object to the pool.
 */
using UnityEngine;
using BehaviourMachine;

public class AmbulanceLeaveNode : ActionNode
{
    private RoadObjectController roadObjectController;
    
    private AmbulanceLeaveAnimationBehaviour leaveAnimationListener;

    public override void Awake()
    {
        this.roadObjectController = self.GetComponent<RoadObjectController>();
    }

    public override void OnEnable()
    {
        this.leaveAnimationListener = this.roadObjectController.RootAnimator.GetBehaviour<AmbulanceLeaveAnimationBehaviour>();
        this.leaveAnimationListener.OnStateExitEvent += this.OnAnimationStateExitEventHandler;

        this.Leave();
    }

    public override void OnDisable()
    {
        // Unhooked here, so a pooled ambulance enabled again later does not gain a second exit
        // handler.
        this.leaveAnimationListener.OnStateExitEvent -= this.OnAnimationStateExitEventHandler;
    }


    public override BehaviourMachine.Status Update()
    {   
        // Reports success at once; pooling happens later, from the animation callback.
        return Status.Success;
    }

    private void OnAnimationStateExitEventHandler (AnimatorStateInfo animatorStateInfo)
    {
        NSPoolService.Instance.Manager.Return(this.self);
    }
    
    protected virtual void Leave()
    {
        this.roadObjectController.RootAnimator.SetTrigger("Leave");
        this.roadObjectController.RootAnimator.speed = 1f;
    }
}
