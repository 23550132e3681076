/*
 * Behaviour-machine state that keeps a road object moving. While enabled, it sets the root
 * animator's Running flag, calls the controller's Move every frame and listens to the sibling
 * InteractionBehaviour's enter event. Disabling clears the flag and removes the subscription.
 */
using UnityEngine;
using System;
using BehaviourMachine;

public class RoadObjectMoveState : StateBehaviour {
	private RoadObjectController roadObjectController;
	private InteractionBehaviour interactionBehaviour;

	public RoadObjectController RoadObjectController { get { return roadObjectController; } }

    protected virtual void Awake(){
        roadObjectController = GetComponent<RoadObjectController>();
		interactionBehaviour = GetComponent<InteractionBehaviour>();
    }

    protected virtual void OnEnable(){
		roadObjectController.RootAnimator.SetBool("Running", true);

        interactionBehaviour.OnInteractEvent += new Action<InteractionTrigger, InteractionTrigger>(OnInteractEventHandler);
    }

    protected virtual void OnDisable() {
		roadObjectController.RootAnimator.SetBool("Running", false);

        interactionBehaviour.OnInteractEvent -= new Action<InteractionTrigger, InteractionTrigger>(OnInteractEventHandler);
    }

    protected virtual void Update(){
        roadObjectController.Move();
    }

    /// <summary>
    /// Empty and virtual, so a derived state can react to contacts while this one ignores them.
    /// </summary>
    protected virtual void OnInteractEventHandler(InteractionTrigger source, InteractionTrigger target)
    {
    }
}
