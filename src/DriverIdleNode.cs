/*
 * Puts a driver into a state that keeps running until the state machine leaves it, and nothing
 * else happens there.
 */
using System;
using BehaviourMachine;
using UnityEngine;

/// <summary>
/// Driver idle node.
/// </summary>
[Serializable]
public class DriverIdleNode : ActionNode
{
	public override BehaviourMachine.Status Update()
	{
		return Status.Running;
	}
	
	public override void Awake()
	{
	}
	
	public override void OnEnable()
	{
	}
	
	public override void OnDisable()
	{
	}

	public override void Start()
	{
	}
	
	public override void End()
	{
	}
}
