/*
 * Removes a car from the road. It stops the car, makes it non-interactable, fades its sprites over
 * 0.3 seconds, and then returns the object to the pool. End kills the sequence, stops any fade and
 * restores interactability, so a reused car comes back interactable.
 */
using System;
using BehaviourMachine;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Car hide node.
/// </summary>
[Serializable]
public class CarHideNode : ActionNode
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
		interactionBehaviour.IsInteractable = false;

		// The fade starts at 0 and lasts 0.3 seconds. The appended 0.3 s interval makes the pool
		// return happen when the fade should finish.
		DOTween.Sequence().
			InsertCallback(0f, () => {
				spriteRenderersContainer.FadeOut(0.3f);
			}).
			AppendInterval(0.3f).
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
