/*
 * Listens for global bonus events while enabled and plays the unit's Ending animation when a Robot
 * bonus is ending. Awake caches the unit controller and the sprite renderer container on its
 * ViewAnchor. Of the three subscriptions, only the ending handler changes anything in the code
 * shown.
 */
using BehaviourMachine;
using UnityEngine;

public class RobotBonusProcessNode : ActionNode
{
	private UnitController unitController;
	private SpriteRenderersContainer spriteRenderersContainer;

	public override Status Update()
	{
		return Status.Running;
	}

	public override void Awake()
	{
		unitController = self.GetComponent<UnitController>();
		// GetComponent looks only on ViewAnchor itself, not on its children.
		spriteRenderersContainer = unitController.ViewAnchor.GetComponent<SpriteRenderersContainer>();
	}

	public override void OnEnable()
	{
		EventDispatcher.Instance.AddListener<BonusDeactivatedEvent>(OnBonusDeactivatedEventHanlder);
		EventDispatcher.Instance.AddListener<BonusEndingEvent>(OnBonusEndingEventHandler);
		EventDispatcher.Instance.AddListener<UnitDeadEvent>(OnUnitDeadEventHandler);
	}

	public override void OnDisable()
	{
		EventDispatcher.Instance.RemoveListener<BonusDeactivatedEvent>(OnBonusDeactivatedEventHanlder);
		EventDispatcher.Instance.RemoveListener<BonusEndingEvent>(OnBonusEndingEventHandler);
		EventDispatcher.Instance.RemoveListener<UnitDeadEvent>(OnUnitDeadEventHandler);
	}

	public override void Start()
	{
		
	}

	public override void End()
	{
	
	}

	protected virtual void OnAnimationStateExitEventHandler(AnimatorStateInfo animationStateInfo)
	{

	}

	protected virtual void OnBonusDeactivatedEventHanlder(BonusDeactivatedEvent bonusDeactivatedEvent)
	{
		if(bonusDeactivatedEvent.CurrentBonusController.CurrentBonus.BonusType != BonusType.Robot)
		{
			return;
		}
	}

	protected virtual void OnBonusEndingEventHandler(BonusEndingEvent bonusEndingEvent)
	{
		// The events are global, so bonuses that are not Robot are skipped.
		if(bonusEndingEvent.CurrentBonusController.CurrentBonus.BonusType != BonusType.Robot)
		{
			return;
		}

		unitController.RootAnimator.SetTrigger("Ending");
	}

	protected virtual void OnUnitDeadEventHandler(UnitDeadEvent unitDeadEvent)
	{
		
	}
}
