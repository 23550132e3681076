/*
 * Debug action node that logs each lifecycle call and returns Running until the left mouse button
 * is released. It then sends FINISHED to the blackboard and returns Success from then on, because
 * nodeStatus is never reset.
 */
using UnityEngine;
using BehaviourMachine;

public class UnitTest2Node : ActionNode {

	private Status nodeStatus = Status.Running;
	
	public override Status Update()
	{
		Debug.Log("UnitTest2Node: Update."+nodeStatus);
		if (Input.GetMouseButtonUp(0))
		{
			nodeStatus = Status.Success;
			blackboard.SendEvent(GlobalBlackboard.FINISHED);
		}
		return nodeStatus;
	}
	
	public override void Awake()
	{
		Debug.Log("UnitTest2Node: Awake");
	}
	
	public override void Start()
	{
		Debug.Log("UnitTest2Node: Start");
	}
	
	public override void End()
	{
		Debug.Log("UnitTest2Node: End");
	}
	
	public override void OnEnable()
	{
		Debug.Log("UnitTest2Node: OnEnable");
	}
	
	public override void OnDisable()
	{
		Debug.Log("UnitTest2Node: OnDisable");
	}
}
