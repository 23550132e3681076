using System;
using BehaviourMachine;
using UnityEngine;

/// <summary>
/// Car crosswalk node.
/// </summary>
[Serializable]
public class CarCrosswalkNode : ActionNode
{
	private RoadObjectController roadObjectController;
	private InteractionBehaviour interactionBehaviour;

	private bool isInCrosswalkRegion;
	private bool isInUnitRegion;
	private bool isInTaxiRegion;

	/// <summary>
	/// The stop point. Only its y value of 2.7 is compared against the car's position.
	/// </summary>
	private Vector2 stopLinePosition = new Vector2(0f, 2.7f);
	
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
		interactionBehaviour.OnInteractStayEvent += OnInteractStayEventHandler;
		interactionBehaviour.OnInteractExitEvent += OnInteractExitEventHandler;

		isInUnitRegion = false;
		isInTaxiRegion = false;
		isInCrosswalkRegion = false;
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

	/// <summary>
	/// This runs on every stay callback, not only on entry, so Process is re-evaluated for as long
	/// as an overlap lasts.
	/// </summary>
	protected virtual void OnInteractStayEventHandler(InteractionTrigger source, InteractionTrigger target)
	{
		if (target.InteractionTriggerType == InteractionTriggerType.UnitBody && source.InteractionTriggerType == InteractionTriggerType.CarViewRegion)
		{
			isInUnitRegion = true;
		}
		if (target.InteractionTriggerType == InteractionTriggerType.CrosswalkRegion && source.InteractionTriggerType == InteractionTriggerType.CarViewRegion)
		{
			isInCrosswalkRegion = true;
		}
		if (target.InteractionTriggerType == InteractionTriggerType.TaxiRegion && source.InteractionTriggerType == InteractionTriggerType.CarViewRegion)
		{
			isInTaxiRegion = true;
		}
		Process();
	}
	
	protected virtual void OnInteractExitEventHandler(InteractionTrigger source, InteractionTrigger target)
	{
		if (target.InteractionTriggerType == InteractionTriggerType.UnitBody && source.InteractionTriggerType == InteractionTriggerType.CarViewRegion)
		{
			isInUnitRegion = false;
		}
		if (target.InteractionTriggerType == InteractionTriggerType.CrosswalkRegion && source.InteractionTriggerType == InteractionTriggerType.CarViewRegion)
		{
			isInCrosswalkRegion = false;
		}
		if (target.InteractionTriggerType == InteractionTriggerType.TaxiRegion && source.InteractionTriggerType == InteractionTriggerType.CarViewRegion)
		{
			isInTaxiRegion = false;
		}
		Process();
	}

	protected virtual void Process()
	{
		// A car stops only if a unit and the crosswalk are both seen, and the car is at or above y
		// 2.7. For example, a car at y 1.0 simply speeds up. A car that is following another car
		// is not stopped here, because it takes its speed from the car ahead.
		if (isInUnitRegion && isInCrosswalkRegion && roadObjectController.CachedRigidbody2D.position.y >= stopLinePosition.y)
		{
			if (!roadObjectController.IsFollowingRoadObject)
			{
				roadObjectController.StopAtPoint(stopLinePosition);
			}
		}
		else if (isInTaxiRegion && roadObjectController.CachedRigidbody2D.position.y >= stopLinePosition.y)
		{
			if (!roadObjectController.IsFollowingRoadObject)
			{
				roadObjectController.StopAtPoint(stopLinePosition);
			}
		}
		else
		{
			// This branch is reached when no stop condition holds, which includes every exit that
			// clears the flags. It releases a car that stopped earlier.
			roadObjectController.SpeedUp();
		}
	}
}
