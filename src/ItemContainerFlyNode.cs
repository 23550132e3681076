/*
 * Flies a collectible along a curved path above a randomly picked road line. OnEnable reads the
 * street's road lines and rebuilds the path from the world positions of flyPathAnchor's children.
 * Start places the object on the first point, shifts every point sideways onto the chosen lane,
 * and starts a path tween that sends onReachedTargetEvent when it finishes. End and any restart
 * kill tweens tagged with the controller.
 */
using BehaviourMachine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class ItemContainerFlyNode : ActionNode
{
	[SerializeField]
	public FsmEvent onReachedTargetEvent;

	[SerializeField]
	public Transform flyPathAnchor;

	private CoreObjectController coreObjectController;
	private List<RoadLineController> roadLineControllers;
	/// <summary>
	/// World positions of flyPathAnchor's children, in child order, taken each time the node is
	/// enabled.
	/// </summary>
	private Vector3[] cachedBonusFlyPath;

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
		roadLineControllers = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.RoadLineControllers;
		ProcessPath();
	}

	public override void OnDisable()
	{

	}

	public override void Start()
	{
		// flyPathAnchor must have at least one child, or index 0 is out of range here.
		coreObjectController.CachedTransform.position = cachedBonusFlyPath[0];

		Vector3[] updatedFlyPath = new Vector3[cachedBonusFlyPath.Length];

		RoadLineController roadLineController = roadLineControllers[Random.Range(0, roadLineControllers.Count)];

		int index = 0;
		foreach(Vector3 position in cachedBonusFlyPath)
		{
			// Only the lane's x is added, and z becomes 0 in the offset. For example, a point at
			// (1, 10, 0) and a lane at x = 2 give (3, 10, 0).
			updatedFlyPath[index] = position + new Vector3(roadLineController.CachedTransform.position.x, 0.0f);
			index++;
		}

		// Clears any flight still running on this controller so that two path tweens can't drive
		// the same transform.
		DOTween.Kill(coreObjectController);

		// A 20-second Catmull-Rom path in top-down 2D mode, sampled at resolution 20.
		Tween flyTween = coreObjectController.CachedTransform.DOPath(updatedFlyPath, 20.0f, PathType.CatmullRom, PathMode.TopDown2D, 20);
		flyTween.SetId(coreObjectController)
		.OnUpdate(() =>
		{
			// Copies the global Time.timeScale into the tween's own time scale on every update.
			flyTween.timeScale = Time.timeScale;
		})
		.OnComplete(() => 
		{
			blackboard.SendEvent(onReachedTargetEvent.id);
		});
	}

	public override void End()
	{
		DOTween.Kill(coreObjectController);
	}

	protected virtual void ProcessPath()
	{
		cachedBonusFlyPath = new Vector3[flyPathAnchor.childCount];
		for (int i = 0; i < flyPathAnchor.childCount; i++)
		{
			cachedBonusFlyPath[i] = flyPathAnchor.GetChild(i).position;
		}
	}
}
