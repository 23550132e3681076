/*
 * Handles the collisions of an ordinary car. A front hit on a unit body damages the unit and sends
 * the destroyed event if that hit will kill. Seeing another car's back through the small view
 * region makes this car copy that car's speeds and mark itself as following, and the mark is
 * cleared when that view ends.
 */
using System;
using BehaviourMachine;
using UnityEngine;

/// <summary>
/// Car interaction node.
/// </summary>
[Serializable]
public class CarInteractionNode : RoadObjectInteractionNode
{
	[SerializeField]
	public FsmEvent onDestroiedEvent;
	
	private RoadObjectController roadObjectController;
	
	public override void Awake()
	{
		base.Awake();
		roadObjectController = self.GetComponent<RoadObjectController>();
	}

	protected override void OnInteractEventHandler(InteractionTrigger source, InteractionTrigger target)
	{
		if (source.InteractionTriggerType == InteractionTriggerType.CarFront && target.InteractionTriggerType == InteractionTriggerType.UnitBody)
		{
			UnitController unitController = target.GetComponentInParent<UnitController>();
			if (unitController != null)
			{
				Damage damage = GetTargetDamage();
				// Kill is checked before damage is applied, because the unit's state changes once
				// ReciveDamage runs.
				bool isKill = unitController.IsWillDestroy(damage);
				if (isKill)
				{
					blackboard.SendEvent(onDestroiedEvent.id);
				}
				unitController.ReciveDamage(damage);
			}
		}
	}

	protected override void OnInteractExitEventHandler(InteractionTrigger source, InteractionTrigger target)
	{
		base.OnInteractExitEventHandler(source, target);
		
		if (source.InteractionTriggerType == InteractionTriggerType.CarSmallViewRegion && target.InteractionTriggerType == InteractionTriggerType.CarBack)
		{
			roadObjectController.IsFollowingRoadObject = false;
		}
	}

	protected virtual Damage GetTargetDamage()
	{
		Damage damage = new Damage(roadObjectController.CachedTransform);
		// Random.Range with ints excludes the upper bound, so the damage is 6 or 7 times 10, that
		// is 60 or 70.
		damage.Amount = UnityEngine.Random.Range(6, 8) * 10;
		return damage;
	}
	
	protected override void OnInteractStayEventHandler(InteractionTrigger source, InteractionTrigger target)
	{
		if (source.InteractionTriggerType == InteractionTriggerType.CarSmallViewRegion && target.InteractionTriggerType == InteractionTriggerType.CarBack)
		{
			RoadObjectController targetRoadObjectController = target.GetComponentInParent<RoadObjectController>();
			// Copies both MaxSpeed and Speed from the car ahead on every stay event, so this car
			// keeps pace with it. The IsFollowingRoadObject flag also stops the crosswalk logic
			// from halting it.
			roadObjectController.CurrentRoadObject.MaxSpeed = targetRoadObjectController.CurrentRoadObject.MaxSpeed;
			roadObjectController.CurrentRoadObject.Speed = targetRoadObjectController.CurrentRoadObject.Speed;
			roadObjectController.IsFollowingRoadObject = true;
		}
	}
}
