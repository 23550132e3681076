/*
 * Holds a lighting car before it launches. Start schedules a LightingCarStartEvent one second
 * before Launch, which plays a sound and sends the complete event. If the unit dies first, the
 * start event is raised at once, the schedule is cancelled and the failed event is sent instead.
 * End unblocks the car's road line.
 */
using System;
using BehaviourMachine;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Lighting car waiting node.
/// </summary>
[Serializable]
public class LightingCarWaitingNode : ActionNode
{
	/// <summary>
	/// The lighting car controller.
	/// </summary>
	private LightingCarController lightingCarController;
	
	[SerializeField]
	public FsmEvent onCompleteEvent;
	[SerializeField]
	public FsmEvent onFailedEvent;
	
	[SerializeField]
	public float spawnDelay = 2f;
	
	public override BehaviourMachine.Status Update()
	{
		return Status.Running;
	}
	
	public override void Awake()
	{
		lightingCarController = self.GetComponent<LightingCarController>();
	}
	
	public override void OnEnable()
	{
		EventDispatcher.Instance.AddListener<UnitDeadEvent>(OnUnitDeadEventHandler);
	}
	
	public override void OnDisable()
	{
		EventDispatcher.Instance.RemoveListener<UnitDeadEvent>(OnUnitDeadEventHandler);
		// Kills the scheduled callbacks on disable so a launch cannot fire for a node that is no
		// longer active.
		DOTween.Kill(lightingCarController);
	}

	protected virtual void OnUnitDeadEventHandler(UnitDeadEvent unitDeadEvent)
	{
		LightingCarStartEvent lightingCarStartEvent = new LightingCarStartEvent();
		lightingCarStartEvent.CurrentRoadObjectController = lightingCarController;
		EventDispatcher.Instance.Raise(lightingCarStartEvent);

		DOTween.Kill(lightingCarController);
		blackboard.SendEvent(onFailedEvent.id);
	}

	public override void Start()
	{
		LightingCarStartEvent lightingCarStartEvent = new LightingCarStartEvent();
		lightingCarStartEvent.CurrentRoadObjectController = lightingCarController;

		// With the default spawnDelay of 2, the start event fires at 1 second and Launch at 2
		// seconds. Both callbacks use the same id, so a single Kill cancels both.
		DOTween.Sequence().
			InsertCallback(spawnDelay, () => {
				Launch();
			}).
			SetId(lightingCarController).
			InsertCallback(spawnDelay - 1f, () => {
				EventDispatcher.Instance.Raise(lightingCarStartEvent);
			}).
			SetId(lightingCarController);
	}

	public override void End()
	{
		// Unblocks the road line on every exit, whether the car launched or the unit died.
		lightingCarController.RoadLineController.IsBlocked = false;
	}

	protected virtual void Launch()
	{
		IWService<NSAudioService, IWAudioManager>.Instance.Manager.PlaySound("sound.police.come", false);
		blackboard.SendEvent(onCompleteEvent.id);
	}
}
