/*
 * Reacts when the bonus container touches the unit's catcher trigger. OnEnable and OnDisable add
 * and remove the handler on the InteractionBehaviour. The handler ignores other trigger types and
 * dead units. Otherwise it spawns a flash from the pool at the container's position, makes the
 * unit invulnerable for a Robot bonus, and sends onInteractWithUnit.
 */
using BehaviourMachine;
using DG.Tweening;
using UnityEngine;

public class BonusContainerInterectionNode : ActionNode 
{
    [SerializeField]
    public Transform bonusFlashParticle;

    [SerializeField]
    public FsmEvent onInteractWithUnit;
    private BonusContainerController bonusContainerController;
    private InteractionBehaviour bonusInteractionBehaviour;

    public override Status Update () 
    {
        return Status.Running;
    }

    public override void Awake () 
    {
        bonusContainerController = base.self.GetComponent<BonusContainerController>();
        bonusInteractionBehaviour = base.self.GetComponent<InteractionBehaviour>();
    }

    public override void OnEnable () 
    {
        bonusInteractionBehaviour.OnInteractEvent += OnInteractEventHandler;
    }

    public override void OnDisable () 
    {
        bonusInteractionBehaviour.OnInteractEvent -= OnInteractEventHandler;
    }

    public override void Start () 
    {
    }

    public override void End () 
    {
    }

    protected virtual void OnInteractEventHandler (InteractionTrigger source, InteractionTrigger target) 
    {
        // Only the target trigger's type is checked; the source is not read.
        InteractionTriggerType interactionTriggerType = target.InteractionTriggerType;
        if (interactionTriggerType == InteractionTriggerType.UnitTrophyCatcher)
        {
            if (!IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.CurrentUnitController.CurrentUnit.IsDead)
            {
                Transform bonusFlashInstance = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<Transform>(bonusFlashParticle, true);
                NSPoolLinker bonusFlashPoolLinker = bonusFlashInstance.GetComponent<NSPoolLinker>();
                // The linker returns the pooled flash after 2 seconds, so this node keeps no
                // reference to it.
                bonusFlashPoolLinker.Return(2.0f);
                bonusFlashInstance.position = bonusContainerController.CachedTransform.position;
                if (bonusContainerController.CurrentBonus.BonusType == BonusType.Robot)
                {
                    var unit = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController
                        .CurrentUnitController;
                    // Only the Robot bonus sets this flag here; other bonus types just send the
                    // event.
                    unit.CurrentUnit.IsInvulnerable = true;
                }
                blackboard.SendEvent(this.onInteractWithUnit.id);
            }
        }
    }
}
