/*
 * Plays the damaged reaction of a pushed car, then removes it. The car stops and triggers
 * "Damaged" and stays interactable for 1 second. It then turns non-interactable and fades over 0.5
 * seconds, and at 1.5 seconds it returns to the pool. End undoes the interactable change and
 * cancels any part still pending.
 */
using System;
using BehaviourMachine;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Car pushed and damaged node.
/// </summary>
[Serializable]
public class CarPushedAndDamagedNode : ActionNode
{
	private RoadObjectController roadObjectController;

	private SpriteRenderersContainer spriteRenderersContainer;
	
	private InteractionBehaviour interactionBehaviour;

	public override BehaviourMachine.Status Update()
	{
		return Status.Running;
	}
	
	public override void Awake()
	{
		roadObjectController = self.GetComponent<RoadObjectController>();
		spriteRenderersContainer = roadObjectController.ViewAnchor.GetComponent<SpriteRenderersContainer>();

		interactionBehaviour = self.GetComponent<InteractionBehaviour>();
	}
	
	public override void OnEnable()
	{
	}
	
	public override void OnDisable()
	{
	}

	public override void Start()
	{
		roadObjectController.Stop();
		roadObjectController.RootAnimator.SetTrigger("Damaged");
		interactionBehaviour.IsInteractable = true;

		// Kills any earlier sequence with this id before building the new one, so re-entering the
		// node does not run two removal timelines.
		DOTween.Kill(self);
		DOTween.Sequence().
			InsertCallback(1f, () => {
				interactionBehaviour.IsInteractable = false;
				spriteRenderersContainer.FadeOut(0.5f);
			}).
			AppendInterval(0.5f).
			AppendCallback(() => {
				IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(self);
			}).SetId(self);
	}

	public override void End()
	{
		DOTween.Kill(self);
		spriteRenderersContainer.Stop();

		interactionBehaviour.IsInteractable = true;
	}
}
