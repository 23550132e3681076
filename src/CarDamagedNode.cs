/*
 * Holds a hit car stopped in its damaged animation until the unit revives. A UnitReviveEvent
 * schedules a delayed transition out of this state. The tween is tagged with the controller so End
 * can cancel it.
 */
using System;
using BehaviourMachine;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Car damaged node.
/// </summary>
[Serializable]
public class CarDamagedNode : ActionNode
{
	private RoadObjectController roadObjectController;

	[SerializeField]
	public float reviveDelay = 1.5f;

	[SerializeField]
	public FsmEvent onReviveUnitEvent;

	public override BehaviourMachine.Status Update()
	{
		return Status.Running;
	}
	
	public override void Awake()
	{
		roadObjectController = self.GetComponent<RoadObjectController>();
	}
	
	public override void OnEnable()
	{
		EventDispatcher.Instance.AddListener<UnitReviveEvent>(OnUnitReviveEventHandler);
	}
	
	public override void OnDisable()
	{
		EventDispatcher.Instance.RemoveListener<UnitReviveEvent>(OnUnitReviveEventHandler);
	}
	
	public override void Start()
	{
		roadObjectController.Stop();
		roadObjectController.RootAnimator.SetTrigger("Damaged");
	}

	public override void End()
	{
		// Cancels a pending revive callback that shares the controller id, so the revive event is
		// not sent after this node has been left.
		DOTween.Kill(roadObjectController);
	}

	protected virtual void OnUnitReviveEventHandler(UnitReviveEvent unitReviveEvent)
	{
		// Waits reviveDelay seconds (1.5 by default) before sending the revive event. Several
		// revive events would each schedule their own callback.
		DOTween.Sequence().InsertCallback(reviveDelay, () => {
			ToReviveState();
		}).SetId(roadObjectController);
	}

	protected virtual void ToReviveState()
	{
		blackboard.SendEvent(onReviveUnitEvent.id);
	}
}
