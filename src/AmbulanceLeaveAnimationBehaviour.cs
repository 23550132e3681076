/*
 * Animator state behaviour that relays the enter, update and exit callbacks of the leave state to
 * delegates, if any are assigned. It passes on only the state info and ignores the animator and
 * layer.
 */
using UnityEngine;
using System;

public class AmbulanceLeaveAnimationBehaviour : StateMachineBehaviour 
{
	/// <summary>
	/// The leave node hooks this exit delegate to know when the leave animation has ended.
	/// </summary>
	public Action<AnimatorStateInfo> OnStateExitEvent { get; set; }

	public Action<AnimatorStateInfo> OnStateEnterEvent { get; set; }

	public Action<AnimatorStateInfo> OnStateUpdateEvent { get; set; }

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// "leave" state
		if (OnStateEnterEvent != null)
			OnStateEnterEvent(stateInfo);
	}

	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// "leave" state
		if (OnStateUpdateEvent != null)
			OnStateUpdateEvent(stateInfo);
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// "leave" state
		if (OnStateExitEvent != null)
			OnStateExitEvent(stateInfo);
	}
}
