/*
 * Returns this object to the pool a set time after it is enabled, using an untagged DOTween
 * sequence that End and OnDisable do not touch.
 */
using BehaviourMachine;
using DG.Tweening;
using UnityEngine;

public class ItemCatchDestroyNode : ActionNode
{
	/// <summary>
	/// Seconds from enable until the object goes back to the pool.
	/// </summary>
	[SerializeField]
	public float delay;

	public override Status Update()
	{
		return Status.Running;
	}

	public override void Awake()
	{
		
	}

	public override void OnEnable()
	{
		DOTween.Sequence().InsertCallback(delay, () => 
		{
			IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(self);
		});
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
