/*
 * Forwards the Animator's state enter, update and exit callbacks to optional delegates, passing on
 * only the state info. Each delegate is a single settable property, so assigning one replaces any
 * earlier handler. When a delegate is unset, that callback does nothing.
 */
using System;
using UnityEngine;

public class AnimationListener : StateMachineBehaviour
{
    #region public methods

    public Action<AnimatorStateInfo> OnStateExitEvent { get; set; }
    public Action<AnimatorStateInfo> OnStateEnterEvent { get; set; }
    public Action<AnimatorStateInfo> OnStateUpdateEvent { get; set; }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (OnStateEnterEvent != null)
        {
            OnStateEnterEvent(stateInfo);
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (OnStateUpdateEvent != null)
        {
            OnStateUpdateEvent(stateInfo);
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (OnStateExitEvent != null)
        {
            OnStateExitEvent(stateInfo);
        }
    }
    #endregion
}
