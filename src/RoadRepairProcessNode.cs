/*
 * Drives the end of a road-repair object. While enabled, it listens for global bonus ending and
 * deactivation events and plays the Ending or Hide animator trigger, but only for RoadRepair
 * bonuses. When the root animator's BonusEndAnimationBehaviour reports a state exit, it unblocks
 * the road line and returns the object to the pool.
 */
using BehaviourMachine;
using UnityEngine;

public class RoadRepairProcessNode : ActionNode
{
	private RoadRepairController roadRepairController;
	private BonusEndAnimationBehaviour bonusEndAnimationBehaviour;

	public override Status Update()
	{
		return Status.Running;
	}

	public override void Awake()
	{
		roadRepairController = self.GetComponent<RoadRepairController>();
	}

	public override void OnEnable()
	{
		EventDispatcher.Instance.AddListener<BonusDeactivatedEvent>(OnBonusDeactivatedEventHanlder);
		EventDispatcher.Instance.AddListener<BonusEndingEvent>(OnBonusEndingEventHandler);
		// The animator behaviour is fetched again on each enable, and it is the same instance that
		// OnDisable later unsubscribes from.
		bonusEndAnimationBehaviour = roadRepairController.RootAnimator.GetBehaviour<BonusEndAnimationBehaviour>();
		bonusEndAnimationBehaviour.OnStateExitEvent += OnAnimationStateExitEventHandler;
	}

	public override void OnDisable()
	{
		EventDispatcher.Instance.RemoveListener<BonusDeactivatedEvent>(OnBonusDeactivatedEventHanlder);
		EventDispatcher.Instance.RemoveListener<BonusEndingEvent>(OnBonusEndingEventHandler);
		bonusEndAnimationBehaviour.OnStateExitEvent -= OnAnimationStateExitEventHandler;
	}

	public override void Start()
	{
		
	}

	public override void End()
	{
	
	}

	protected virtual void OnAnimationStateExitEventHandler(AnimatorStateInfo animationStateInfo)
	{
		// The line must be unblocked before pooling, because the spawner only picks lines that are
		// not blocked.
		roadRepairController.BlockedRoadLine.IsBlocked = false;
		IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(roadRepairController);
	}

	protected virtual void OnBonusDeactivatedEventHanlder(BonusDeactivatedEvent bonusDeactivatedEvent)
	{
		// These events are global, so bonuses of other types are filtered out here and in the
		// ending handler.
		if(bonusDeactivatedEvent.CurrentBonusController.CurrentBonus.BonusType != BonusType.RoadRepair)
		{
			return;
		}

		roadRepairController.RootAnimator.SetTrigger("Hide");
	}

	protected virtual void OnBonusEndingEventHandler(BonusEndingEvent bonusEndingEvent)
	{
		if(bonusEndingEvent.CurrentBonusController.CurrentBonus.BonusType != BonusType.RoadRepair)
		{
			return;
		}

		roadRepairController.RootAnimator.SetTrigger("Ending");
	}
}
