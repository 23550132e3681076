/*
 * Plays the sound named by soundUid once, when the state machine enters this node, and then keeps
 * running.
 */
using System;
using BehaviourMachine;
using UnityEngine;

/// <summary>
/// Play sound node.
/// </summary>
[Serializable]
public class PlaySoundNode : ActionNode
{
	[SerializeField]
	public string soundUid;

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
		IWService<NSAudioService, IWAudioManager>.Instance.Manager.PlaySound(soundUid, false);
	}
	
	public override void End()
	{
	}
}
