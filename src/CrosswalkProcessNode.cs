/*
 * Ends a crosswalk bonus through its animator. On the Crosswalk's BonusEndingEvent and
 * BonusDeactivatedEvent, it sets the Ending and Hide triggers. When the root animator's
 * BonusEndAnimationBehaviour reports a state exit, it shows the center road lines again and
 * returns the crosswalk to the pool. All subscriptions are added in OnEnable and removed in
 * OnDisable.
 */
using BehaviourMachine;
using DG.Tweening;
using UnityEngine;

public class CrosswalkProcessNode : ActionNode 
{
    private CoreObjectController coreObjectController;
    private BonusEndAnimationBehaviour bonusEndAnimationBehaviour;
    private RoadLinesController cachedRoadLinesController;

    public override Status Update () 
    {
        return Status.Running;
    }

    public override void Awake () 
    {
        this.coreObjectController = base.self.GetComponent<CoreObjectController>();
    }

    public override void OnEnable () 
    {
        cachedRoadLinesController = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.RoadDividingStrips;

        EventDispatcher.Instance.AddListener<BonusDeactivatedEvent>(this.OnBonusDeactivatedEventHanlder);
        EventDispatcher.Instance.AddListener<BonusEndingEvent>(this.OnBonusEndingEventHandler);

        // Animator.GetBehaviour returns the first matching state behaviour, or null if the
        // controller has none, in which case the subscription below throws.
        bonusEndAnimationBehaviour = coreObjectController.RootAnimator.GetBehaviour<BonusEndAnimationBehaviour>();
        bonusEndAnimationBehaviour.OnStateExitEvent += this.OnAnimationStateExitEventHandler;
    }

    public override void OnDisable () 
    {
        EventDispatcher.Instance.RemoveListener<BonusDeactivatedEvent>(this.OnBonusDeactivatedEventHanlder);
        EventDispatcher.Instance.RemoveListener<BonusEndingEvent>(this.OnBonusEndingEventHandler);

        bonusEndAnimationBehaviour.OnStateExitEvent -= this.OnAnimationStateExitEventHandler;
    }

    public override void Start () 
    {
    }

    public override void End () 
    {
    }

    protected virtual void OnAnimationStateExitEventHandler (AnimatorStateInfo animationStateInfo) 
    {
        // The lines controller is read in OnEnable; if it is null, the lines are skipped but the
        // pool return still happens.
        if (cachedRoadLinesController != null)
        {
            cachedRoadLinesController.CenterRoadLines.gameObject.SetActive(true);
        }
        IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return (coreObjectController);
    }

    protected virtual void OnBonusDeactivatedEventHanlder (BonusDeactivatedEvent bonusDeactivatedEvent) 
    {
        // Both events go to every listener, so each handler checks that the bonus type is
        // Crosswalk.
        if (bonusDeactivatedEvent.CurrentBonusController.CurrentBonus.BonusType != BonusType.Crosswalk)
        {
            return;
        }
        coreObjectController.RootAnimator.SetTrigger ("Hide");
    }

    protected virtual void OnBonusEndingEventHandler (BonusEndingEvent bonusEndingEvent) 
    {
        if (bonusEndingEvent.CurrentBonusController.CurrentBonus.BonusType != BonusType.Crosswalk)
        {
            return;
        }

        // Sets the Ending trigger when one crossing remains; the Hide trigger follows on
        // deactivation.
        coreObjectController.RootAnimator.SetTrigger("Ending");
    }
}
