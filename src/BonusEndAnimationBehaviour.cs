/*
 * Animator state behaviour that forwards state enter, update and exit callbacks to optional
 * delegate properties, passing on only the AnimatorStateInfo. Code holding a reference can
 * subscribe without subclassing, and any callback whose delegate is null is ignored. The animator
 * and layer index are dropped.
 */
using UnityEngine;
using System;

public class BonusEndAnimationBehaviour : StateMachineBehaviour
{
    public Action<AnimatorStateInfo> OnStateExitEvent
    {
        get;
        set;
    }

    public Action<AnimatorStateInfo> OnStateEnterEvent
    {
        get;
        set;
    }

    public Action<AnimatorStateInfo> OnStateUpdateEvent
    {
        get;
        set;
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (OnStateEnterEvent != null)
        {
            OnStateEnterEvent(stateInfo);
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (this.OnStateUpdateEvent != null)
        {
            this.OnStateUpdateEvent(stateInfo);
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (this.OnStateExitEvent != null)
        {
            this.OnStateExitEvent(stateInfo);
        }
    }
}
