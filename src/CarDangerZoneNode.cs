/*
 * Drives a car's "Danger" animator flag while the player's unit stands in the car's road view
 * region. Stay and exit events pass true or false to ProcessInDangerZone. That method raises the
 * flag only when the unit is almost still and the crosswalk bonus is off, and it clears the flag
 * on enable and disable.
 */
using System;
using BehaviourMachine;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Car danger zone node.
/// </summary>
[Serializable]
public class CarDangerZoneNode : ActionNode
{
	private RoadObjectController roadObjectController;
	
	private InteractionBehaviour interactionBehaviour;

	/// <summary>
	/// The hash is computed once, so the hot stay handler avoids a string lookup on every call.
	/// </summary>
	private int cachedDangerAnimatorHash = Animator.StringToHash("Danger");
	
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

		ProcessInDangerZone(false);
	}
	
	public override void OnDisable()
	{
		interactionBehaviour.OnInteractStayEvent -= OnInteractStayEventHandler;
		interactionBehaviour.OnInteractExitEvent -= OnInteractExitEventHandler;

		ProcessInDangerZone(false);
	}
	
	public override void Start()
	{
	}

	public override void End()
	{
	}

	protected virtual void OnInteractStayEventHandler(InteractionTrigger source, InteractionTrigger target)
	{
		if (target.InteractionTriggerType == InteractionTriggerType.UnitBody && source.InteractionTriggerType == InteractionTriggerType.CarRoadViewRegion)
		{
			ProcessInDangerZone(true);
		}
	}
	
	protected virtual void OnInteractExitEventHandler(InteractionTrigger source, InteractionTrigger target)
	{
		if (target.InteractionTriggerType == InteractionTriggerType.UnitBody && source.InteractionTriggerType == InteractionTriggerType.CarRoadViewRegion)
		{
			ProcessInDangerZone(false);
		}
	}

	protected virtual void ProcessInDangerZone(bool inDanger)
	{
		// The flag is set only if all three hold: the unit's speed is below 0.1, inDanger is true,
		// and no Crosswalk bonus is active. Any other case, including a moving unit that is still
		// inside the region, forces the flag to false.
		if (IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.CurrentUnitController.CurrentUnit.Speed < 0.1f && inDanger && !IWService<GameSessionService, GameSessionController>.Instance.Manager.IsBonusActive(BonusType.Crosswalk))
		{
			// Skips animator parameters until the animator is initialized, since OnEnable can run
			// before that.
			if (roadObjectController.RootAnimator.isInitialized)
			{
				roadObjectController.RootAnimator.SetBool(cachedDangerAnimatorHash, inDanger);
			}
		}
		else
		{
			if (roadObjectController.RootAnimator.isInitialized)
			{
				roadObjectController.RootAnimator.SetBool(cachedDangerAnimatorHash, false);
			}
		}
	}
}
