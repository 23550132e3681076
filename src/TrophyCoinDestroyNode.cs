/*
 * Action node that, when enabled, schedules a DOTween callback that returns self to the pool after
 * delay seconds. Update keeps reporting Running, so the node never completes on its own.
 */
using UnityEngine;
using BehaviourMachine;
using DG.Tweening;

public class TrophyCoinDestroyNode : ActionNode {

	[SerializeField]
	public float delay = 0;

    public override Status Update()
    {
        return Status.Running;
    }

    public override void Awake()
    {
    }

    public override void OnEnable()
    {
        Sequence sequence = DOTween.Sequence();

		sequence.InsertCallback(delay, delegate() {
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
