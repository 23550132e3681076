/*
 * Waits waitDelay seconds after the state starts, then sends onCompleteEvent. The wait is tagged
 * with this object so that End can cancel it.
 */
using BehaviourMachine;
using DG.Tweening;
using UnityEngine;

public class ItemContainerIdleNode : ActionNode
{
	[SerializeField]
	public FsmEvent onCompleteEvent;

	private CoreObjectController coreObjectController;
	

	[SerializeField]
	public float waitDelay = 0.1f;

	public override Status Update()
	{
		return Status.Running;
	}

	public override void Awake()
	{
		coreObjectController = self.GetComponent<CoreObjectController>();
	} 

	public override void OnEnable()
	{

	}

	public override void OnDisable()
	{
	
	}

	public override void Start()
	{
		DOTween.Sequence().InsertCallback(waitDelay,() => 
		{
			blackboard.SendEvent(onCompleteEvent.id);
		}).SetId(self);
	}

	public override void End()
	{
		// Killing the tagged sequence stops the event from firing after the state has already been
		// left.
		DOTween.Kill(self);
	}
}
