/*
 * Fades a collectible out when its state ends and then sends it back to the pool. Hide runs a
 * DOTween sequence tagged with this object, which fades the sprite container over one second and
 * then stops it and returns the object.
 */
using BehaviourMachine;
using DG.Tweening;
using UnityEngine;

public class ItemContainerDestroyNode : ActionNode
{
	private CoreObjectController coreObjectController;

	public override Status Update()
	{
		return Status.Success;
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

	}

	public override void End()
	{
		Hide();
	}

	/// <summary>
	/// The sprite container is looked up under ViewAnchor at hide time, not cached.
	/// </summary>
	public virtual void Hide()
	{
		SpriteRenderersContainer spriteRenderersContainer = coreObjectController.ViewAnchor.GetComponentInChildren<SpriteRenderersContainer>();

		// Any earlier sequence with this object's id is killed first, so a second Hide restarts
		// the fade instead of running two returns.
		DOTween.Kill(self);
		Sequence sequence = DOTween.Sequence();
		sequence.AppendCallback(() => 
		{
			spriteRenderersContainer.FadeOut(1.0f);
		});
		// This wait matches the one-second fade above, so the object is pooled only after it has
		// faded out.
		sequence.AppendInterval(1.0f);
		sequence.AppendCallback(() =>
		{
			spriteRenderersContainer.Stop();
			IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(self);
		});
		sequence.SetId(self);
	}
}
