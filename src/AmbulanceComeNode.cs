/*
 * Behaviour-tree action that starts the ambulance's come animation when it is enabled. It stays
 * Running until a session stop or a unit revive sends FINISHED to the blackboard. While the come
 * state updates, it raises one AmbulanceCameEvent carrying the ambulance transform once playback
 * passes 90 percent.
 */
using UnityEngine;
using BehaviourMachine;

public class AmbulanceComeNode : ActionNode
{
    /// <summary>
    /// Set once the event has been raised for the current come. Come resets it, so each arrival
    /// raises the event at most once.
    /// </summary>
    private bool isButtonsDroped;
    
    private RoadObjectController roadObjectController;
    
    /// <summary>
    /// Built once in Awake and reused for every raise, so no new event object is created per
    /// arrival.
    /// </summary>
    private AmbulanceCameEvent cachedAmbulanceCameEvent;
    
    
    private AmbulanceComeAnimationBehaviour ambulanceComeAnimationBehaviour;
    
    /// <summary>
    /// The come state's normalized time must pass this value before the event is raised; 0.9 is 90
    /// percent through the first loop.
    /// </summary>
    private float ambulanceDropButtonsTargetTime = 0.9f;

    /// <summary>
    /// Never finishes on its own; only the FINISHED event sent by the handlers ends the node.
    /// </summary>
    public override Status Update()
    {
        return Status.Running;
    }

    public override void Awake()
    {
        this.roadObjectController =  self.GetComponent<RoadObjectController>();
        
        this.cachedAmbulanceCameEvent = new AmbulanceCameEvent();
        this.cachedAmbulanceCameEvent.AmbulanceTransform = this.roadObjectController.CachedTransform;
    }

    public override void OnEnable()
    {
        // Register events
        EventDispatcher.Instance.AddListener<UnitReviveEvent>(this.OnUnitReviveEventHandler);
        EventDispatcher.Instance.AddListener<GameSessionStartEvent>(this.OnGameSessionStartEventHandler);
        EventDispatcher.Instance.AddListener<GameSessionStopEvent>(this.OnGameSessionStopEventHandler);
        
        
        // The update callback is hooked only when an animator exists. OnDisable checks the same
        // cached reference before unhooking.
        if (this.roadObjectController.RootAnimator != null)
        {
            this.ambulanceComeAnimationBehaviour = this.roadObjectController.RootAnimator.GetBehaviour<AmbulanceComeAnimationBehaviour>();
            this.ambulanceComeAnimationBehaviour.OnStateUpdateEvent += this.OnAmbulanceComeStateUpdateEventHandler;
        }
        
        
        this.Come();
    }
    
    public override void OnDisable()
    {
        // Unregister events
        EventDispatcher.Instance.RemoveListener<UnitReviveEvent>(this.OnUnitReviveEventHandler);
        EventDispatcher.Instance.RemoveListener<GameSessionStartEvent>(this.OnGameSessionStartEventHandler);
        EventDispatcher.Instance.RemoveListener<GameSessionStopEvent>(this.OnGameSessionStopEventHandler);

        if (this.ambulanceComeAnimationBehaviour != null)
        {
            this.ambulanceComeAnimationBehaviour.OnStateUpdateEvent -= this.OnAmbulanceComeStateUpdateEventHandler;
        }
    }
    
    
    private void OnGameSessionStopEventHandler (GameSessionStopEvent gameSessionStopEvent)
    {
	    this.blackboard.SendEvent(GlobalBlackboard.FINISHED);
    }
    
    private void OnGameSessionStartEventHandler (GameSessionStartEvent gameSessionStartEvent)
    {
    }

    private void OnUnitReviveEventHandler (UnitReviveEvent unitReviveEvent)
    {
	    this.blackboard.SendEvent(GlobalBlackboard.FINISHED);
    }
    
    
    /// <summary>
    /// normalizedTime keeps growing past 1 on later loops, so 0.95 passes the check and so would
    /// 1.2. The flag stops repeat raises on later frames.
    /// </summary>
    protected virtual void OnAmbulanceComeStateUpdateEventHandler (AnimatorStateInfo animatorStateInfo)
    {     
        if (animatorStateInfo.normalizedTime > this.ambulanceDropButtonsTargetTime && this.isButtonsDroped == false)
        {
            this.isButtonsDroped = true;
            
            EventDispatcher.Instance.Raise(this.cachedAmbulanceCameEvent);
        }
    }
    
    protected virtual void Come()
    {
        this.isButtonsDroped = false;
        
        // Plays the come animation at 1.5 times normal speed; the leave node sets the speed back
        // to 1.
        this.roadObjectController.RootAnimator.SetTrigger("Come");
        this.roadObjectController.RootAnimator.speed = 1.5f;
        
        IWService<NSAudioService, IWAudioManager>.Instance.Manager.PlaySound("sound.ambulance.come", false, 0f, 0.8f);
    }
}
