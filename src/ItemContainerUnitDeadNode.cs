/*
 * Turns the global UnitDeadEvent into this state machine's onUnitDeadEvent while the node is
 * enabled. It does not check which unit died.
 */
using BehaviourMachine;
using UnityEngine;

public class ItemContainerUnitDeadNode : ActionNode
{
	[SerializeField]
	public FsmEvent onUnitDeadEvent;

	public override Status Update()
	{
		return Status.Running;
	}

	public override void Awake()
	{
		
	}

	public override void OnEnable()
	{
		EventDispatcher.Instance.AddListener<UnitDeadEvent>(OnUnitDeadEventHandler);
	}

	public override void OnDisable()
	{
		// Removing the listener on disable keeps disabled or pooled nodes from receiving later
		// deaths.
		EventDispatcher.Instance.RemoveListener<UnitDeadEvent>(OnUnitDeadEventHandler);
	}

	public override void Start()
	{

	}

	public override void End()
	{

	}

	protected virtual void OnUnitDeadEventHandler(UnitDeadEvent unitDeadEvent)
	{
		blackboard.SendEvent(onUnitDeadEvent.id);
	}
}
