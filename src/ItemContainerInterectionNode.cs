/*
 * Reacts when a collectible is touched by a unit's trophy catcher. While enabled it listens to the
 * object's InteractionBehaviour. If the current unit is alive, it spawns a flash at the
 * collectible and sends onInteractWithUnit, so the state machine moves on.
 */
using BehaviourMachine;
using UnityEngine;

public class ItemContainerInterectionNode : ActionNode
{
	[SerializeField]
	public Transform bonusFlashParticle;

	[SerializeField]
	public FsmEvent onInteractWithUnit;

	private CoreObjectController coreObjectController;
	private InteractionBehaviour bonusInteractionBehaviour;

	public override Status Update()
	{
		return Status.Running;
	}

	public override void Awake()
	{
		coreObjectController = self.GetComponent<CoreObjectController>();
		bonusInteractionBehaviour = self.GetComponent<InteractionBehaviour>();
	}

	public override void OnEnable()
	{
		bonusInteractionBehaviour.OnInteractEvent += OnInteractEventHandler;
	}

	public override void OnDisable()
	{
		bonusInteractionBehaviour.OnInteractEvent -= OnInteractEventHandler;
	}

	public override void Start()
	{
		
	}

	public override void End()
	{
		
	}

	protected virtual void OnInteractEventHandler(InteractionTrigger source, InteractionTrigger target)
	{
		// Here the other side of the contact, the target, is checked. Every type except
		// UnitTrophyCatcher falls through the switch and is ignored.
		InteractionTriggerType interactionTriggerType = target.InteractionTriggerType;
		switch(interactionTriggerType)
		{
			case InteractionTriggerType.UnitTrophyCatcher:
				// A dead unit collects nothing: no flash is shown and no event is sent.
				if(!IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.CurrentUnitController.CurrentUnit.IsDead)
				{
					// The flash is a pooled instance of the bonusFlashParticle prefab; its linker
					// returns it to the pool after 2 seconds.
					Transform particle = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<Transform>(bonusFlashParticle, true);
					NSPoolLinker poolLinker = particle.GetComponent<NSPoolLinker>();
					poolLinker.Return(2.0f);
					particle.position = coreObjectController.CachedTransform.position;
					blackboard.SendEvent(onInteractWithUnit.id);
				}
				break;
		}
	}
}
