/*
 * Stops the unit's sprite effects when the Hotdog bonus is deactivated or any unit dies. Awake
 * takes the SpriteRenderersContainer from the unit's view anchor. OnEnable and OnDisable add and
 * remove three listeners. The ending handler only filters by type, and the empty animation-exit
 * handler is not subscribed here.
 */
using BehaviourMachine;
using DG.Tweening;
using UnityEngine;

public class HotdogBonusProcessNode : ActionNode
{
    private UnitController unitController;
    private SpriteRenderersContainer spriteRenderersContainer;

    public override Status Update()
    {
        return Status.Running;
    }

    public override void Awake()
    {
        this.unitController = base.self.GetComponent<UnitController>();
        // Looks on the anchor object itself, not its children.
        spriteRenderersContainer = unitController.ViewAnchor.GetComponent<SpriteRenderersContainer>();
    }

    public override void OnEnable()
    {
        EventDispatcher.Instance.AddListener<BonusDeactivatedEvent>(this.OnBonusDeactivatedEventHanlder);
        EventDispatcher.Instance.AddListener<BonusEndingEvent>(this.OnBonusEndingEventHandler);
        EventDispatcher.Instance.AddListener<UnitDeadEvent>(this.OnUnitDeadEventHandler);
    }

    public override void OnDisable()
    {
        EventDispatcher.Instance.RemoveListener<BonusDeactivatedEvent>(this.OnBonusDeactivatedEventHanlder);
        EventDispatcher.Instance.RemoveListener<BonusEndingEvent>(this.OnBonusEndingEventHandler);
        EventDispatcher.Instance.RemoveListener<UnitDeadEvent>(this.OnUnitDeadEventHandler);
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
        if (bonusDeactivatedEvent.CurrentBonusController.CurrentBonus.BonusType != BonusType.Hotdog)
        {
            return;
        }
        // Runs only for the Hotdog type, after the filter above.
        spriteRenderersContainer.Stop();
    }

    protected virtual void OnBonusEndingEventHandler(BonusEndingEvent bonusEndingEvent)
    {
        if (bonusEndingEvent.CurrentBonusController.CurrentBonus.BonusType != BonusType.Hotdog)
        {
            return;
        }
    }

    protected virtual void OnUnitDeadEventHandler(UnitDeadEvent unitDeadEvent)
    {
        // No bonus-type check here: every UnitDeadEvent stops the sprites.
        spriteRenderersContainer.Stop();
    }
}
