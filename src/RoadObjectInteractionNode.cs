/*
 * Base behaviour-tree action node that relays InteractionBehaviour enter, stay and exit events to
 * overridable handlers. Awake caches the InteractionBehaviour from the owner, so that component
 * must exist before OnEnable subscribes. OnDisable removes the same three handlers.
 */
using UnityEngine;

public class RoadObjectInteractionNode : BehaviourMachine.ActionNode
{
    private InteractionBehaviour interactionBehaviour;

    public override BehaviourMachine.Status Update()
    {
        // Always returns Running, so the node never completes on its own and keeps listening for
        // interactions.
        return BehaviourMachine.Status.Running;
    }

    public override void Awake()
    {
        interactionBehaviour = self.GetComponent<InteractionBehaviour>();
    }

    public override void OnEnable()
    {
        // Subclasses override the handlers rather than subscribe, so pairing these += with the -=
        // in OnDisable keeps handlers from stacking across enables.
        interactionBehaviour.OnInteractEvent += OnInteractEventHandler;
        interactionBehaviour.OnInteractStayEvent += OnInteractStayEventHandler;
        interactionBehaviour.OnInteractExitEvent += OnInteractExitEventHandler;
    }

    public override void OnDisable()
    {
        interactionBehaviour.OnInteractEvent -= OnInteractEventHandler;
        interactionBehaviour.OnInteractStayEvent -= OnInteractStayEventHandler;
        interactionBehaviour.OnInteractExitEvent -= OnInteractExitEventHandler;
    }

    public override void Start()
    {
        
    }

    public override void End()
    {
        
    }

    protected virtual void OnInteractEventHandler(InteractionTrigger source, InteractionTrigger target)
    {
        
    }

    protected virtual void OnInteractStayEventHandler(InteractionTrigger source, InteractionTrigger target)
    {

    }

    protected virtual void OnInteractExitEventHandler(InteractionTrigger source, InteractionTrigger target)
    {

    }
}
