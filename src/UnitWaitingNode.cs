/*
 * Holds a unit still while it recovers. On enable it raises a slow-down start event and plays a
 * stop sound. Each Update raises a progress event, refills energy up to MaxEnergy and then counts
 * waiting time. A touch-up, damage, or the waiting time reaching MaxWaitingTime sends
 * OnCompleteEvent. On disable the end event is raised and the waiting time reset.
 */
using BehaviourMachine;

public class UnitWaitingNode: ActionNode
{
	[UnityEngine.SerializeField]
    public FsmEvent OnCompleteEvent;

    private UnitController unitController;
    
    /// <summary>
    /// The three slow-down events are built once in Awake with this controller and reused for every
    /// raise.
    /// </summary>
    private UnitSlowDownProccessEvent cachedSlowDownProccessEvent;
    private UnitSlowDownEndEvent cachedSlowDownEndEvent;
    private UnitSlowDownStartEvent cachedSlowDownStartEvent;
	
	public override void Awake()
    {
        unitController = self.GetComponent<UnitController>();
        cachedSlowDownProccessEvent = new UnitSlowDownProccessEvent();
        cachedSlowDownProccessEvent.CurrentUnitController = unitController;
        cachedSlowDownEndEvent = new UnitSlowDownEndEvent();
        cachedSlowDownEndEvent.CurrentUnitController = unitController;
        cachedSlowDownStartEvent = new UnitSlowDownStartEvent();
        cachedSlowDownStartEvent.CurrentUnitController = unitController;
    }


    public override Status Update()
    {
        EventDispatcher.Instance.Raise(cachedSlowDownProccessEvent);
        
        // Energy within 0.01 of MaxEnergy counts as full. Unscaled time keeps recovery going when
        // Time.timeScale changes; with EnergyUpSpeed 0.5, energy climbs from 0 to 1 in two real
        // seconds.
        if(UnityEngine.Mathf.Abs(unitController.CurrentUnit.Energy - unitController.CurrentUnit.MaxEnergy) < 0.01f)
        {
            unitController.CurrentUnit.CurrentWaitingTime += UnityEngine.Time.unscaledDeltaTime;
        }
        else
        {
            unitController.CurrentUnit.Energy += UnityEngine.Time.unscaledDeltaTime * unitController.CurrentUnit.EnergyUpSpeed;
        }

        // Speed is zeroed every frame before Move, so speed built up by other nodes does not carry
        // into the wait.
        unitController.CurrentUnit.Speed = 0;
        unitController.Move();

        CheckWaitingTimer();

        return Status.Success;
    }

    public override void OnEnable()
    {
        EventDispatcher.Instance.AddListener<TouchUpGameFieldEvent>(OnTouchUpGameFieldEventHandler);
        EventDispatcher.Instance.AddListener<UnitReciveDamageEvent>(OnUnitReciveDamageEventHandler);
        EventDispatcher.Instance.Raise(cachedSlowDownStartEvent);
        IWService<NSAudioService, IWAudioManager>.Instance.Manager.PlaySound("sound.character.stop", false, 0f, 0f);
    }

    public override void OnDisable()
    {
        EventDispatcher.Instance.RemoveListener<TouchUpGameFieldEvent>(OnTouchUpGameFieldEventHandler);
        EventDispatcher.Instance.RemoveListener<UnitReciveDamageEvent>(OnUnitReciveDamageEventHandler);
        EventDispatcher.Instance.Raise(cachedSlowDownEndEvent);
        // Cleared on disable so the next wait starts counting from zero.
        unitController.CurrentUnit.CurrentWaitingTime = 0;
    }

    protected virtual void CheckWaitingTimer()
    {
        if(UnityEngine.Mathf.Abs(unitController.CurrentUnit.CurrentWaitingTime - unitController.CurrentUnit.MaxWaitingTime) < 0.01f)
        {
            ToRunState();
        }
    }

    protected virtual void OnTouchUpGameFieldEventHandler(TouchUpGameFieldEvent gameEvent)
    {
        ToRunState();
    }

     protected virtual void OnUnitReciveDamageEventHandler(UnitReciveDamageEvent unitReciveDamageEvent)
    {
        ToRunState();
    }

    public virtual void ToRunState()
    {
        blackboard.SendEvent(OnCompleteEvent.id);
    }
}
