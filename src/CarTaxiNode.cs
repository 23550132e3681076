/*
 * Keeps a car node running and subscribes to interaction stay and exit events while enabled. Its
 * handlers and Process have empty bodies, so entering this node leaves the car's movement as it
 * was.
 */
using System;
using BehaviourMachine;
using UnityEngine;

/// <summary>
/// Car taxi node.
/// </summary>
[Serializable]
public class CarTaxiNode : ActionNode
{
	private RoadObjectController roadObjectController;

	private InteractionBehaviour interactionBehaviour;

	private bool isInRegion;

	/// <summary>
	/// Holds a stop point at y 3, which none of the shown methods read.
	/// </summary>
	private Vector2 stopLinePosition = new Vector2(0f, 3f);
	
	public override BehaviourMachine.Status Update()
	{
		return Status.Running;
	}
	
	public override void Awake()
	{
		roadObjectController = self.GetComponent<RoadObjectController>();
		interactionBehaviour = self.GetComponent<InteractionBehaviour>();
	}
	
	public override void OnEnable()
	{
		// The subscriptions are paired with the removals in OnDisable, so the handlers never stay
		// attached to a disabled node.
		interactionBehaviour.OnInteractStayEvent += OnInteractStayEventHandler;
		interactionBehaviour.OnInteractExitEvent += OnInteractExitEventHandler;
	}
	
	public override void OnDisable()
	{
		interactionBehaviour.OnInteractStayEvent -= OnInteractStayEventHandler;
		interactionBehaviour.OnInteractExitEvent -= OnInteractExitEventHandler;
	}

	public override void Start()
	{
	}
	
	public override void End()
	{
	}

	protected virtual void OnInteractStayEventHandler(InteractionTrigger source, InteractionTrigger target)
	{
		
	}
	
	protected virtual void OnInteractExitEventHandler(InteractionTrigger source, InteractionTrigger target)
	{
		
	}

	protected virtual void Process()
	{
		
	}
}
