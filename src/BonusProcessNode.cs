/*
 * Counts down a bonus's lifetime in street crossings. Start loads Duration into currentProcess,
 * and each UnitCrossStreetEvent lowers it by one. One crossing left raises BonusEndingEvent; none
 * left raises BonusDeactivatedEvent and sends onCompleteEvent. The controller's restart event can
 * reset the count while the bonus runs. Both event objects are made once in Awake and reused on
 * every raise.
 */
using BehaviourMachine;
using DG.Tweening;
using UnityEngine;

public class BonusProcessNode : ActionNode 
{
    [SerializeField]
    public FsmEvent onCompleteEvent;
    private BonusController bonusController;

    private BonusDeactivatedEvent cachedBonusDeactivatedEvent;
    private BonusEndingEvent cachedBonusEndingEvent;

    /// <summary>
    /// Crossings left; set in Start or by a restart, and lowered only by the cross-street handler.
    /// </summary>
    private int currentProcess;

    public override Status Update () 
    {
        return Status.Running;
    }

    public override void Awake () 
    {
        this.bonusController = base.self.GetComponent<BonusController>();
        cachedBonusDeactivatedEvent = new BonusDeactivatedEvent();
        cachedBonusEndingEvent = new BonusEndingEvent();
        currentProcess = 0;
    }

    public override void OnEnable () 
    {
        EventDispatcher.Instance.AddListener<UnitCrossStreetEvent>(this.OnUnitCrossStreetEventHandler);
        EventDispatcher.Instance.AddListener<UnitDeadEvent>(this.OnUnitDeadEventHandler);
        bonusController.OnRestartDurationEvent += OnRestartDurationEventHandler;
    }

    public override void OnDisable () 
    {
        EventDispatcher.Instance.RemoveListener<UnitCrossStreetEvent>(this.OnUnitCrossStreetEventHandler);
        EventDispatcher.Instance.RemoveListener<UnitDeadEvent>(this.OnUnitDeadEventHandler);
        bonusController.OnRestartDurationEvent -= OnRestartDurationEventHandler;
    }

    protected virtual void OnUnitDeadEventHandler (UnitDeadEvent unitDeadEvent) 
    {
    }

    protected virtual void OnRestartDurationEventHandler(int duration)
    {
        // Replaces the count rather than adding to it; after a restart to 1, the next crossing
        // reaches 0 and calls ToEnd without ReadyForEnd.
        currentProcess = duration;
    }

    public override void Start () 
    {
        currentProcess = bonusController.CurrentBonus.Duration;
        Debug.Log("start bonus process: "+currentProcess);
    }

    protected virtual void OnUnitCrossStreetEventHandler (UnitCrossStreetEvent unitCrossStreetEvent) 
    {
        // Trace with Duration 3: crossings give 2, then 1 (ReadyForEnd), then 0 (ToEnd). Duration
        // 1 or less goes straight to ToEnd with no ending event.
        currentProcess--;
        if (currentProcess <= 0)
        {
            ToEnd();
        }
        else if (currentProcess == 1) 
        {
            ReadyForEnd();
        }
    }

    public override void End () 
    {
        DOTween.Kill(bonusController);
    }

    protected virtual void ReadyForEnd()
    {
        // The same cached instance is raised each time, with only this field updated.
        cachedBonusEndingEvent.CurrentBonusController = bonusController;
        EventDispatcher.Instance.Raise(cachedBonusEndingEvent);
    }
    protected virtual void ToEnd () 
    {
        cachedBonusDeactivatedEvent.CurrentBonusController = bonusController;
        EventDispatcher.Instance.Raise(cachedBonusDeactivatedEvent);
        blackboard.SendEvent(onCompleteEvent.id);
    }
}
