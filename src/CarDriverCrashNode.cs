/*
 * Spawns a driver object beside a crashed car after a delay. Start takes a hidden instance from
 * the pool once, then schedules Launch to show it at the car's position plus driverOffset. End
 * cancels a pending launch and hides the driver.
 */
using System;
using BehaviourMachine;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Driver crash node.
/// </summary>
[Serializable]
public class CarDriverCrashNode : ActionNode
{
	public Transform driverPrefab;

	public Vector2 driverOffset;

	public float spawnDelay;

	private Transform cachedDriverInstance;

	private RoadObjectController roadObjectController;
	
	public override BehaviourMachine.Status Update()
	{
		return Status.Running;
	}
	
	public override void Awake()
	{
		roadObjectController = self.GetComponent<RoadObjectController>();
	}
	
	public override void OnEnable()
	{
	}
	
	public override void OnDisable()
	{
	}

	public override void Start()
	{
		Create();
		// The delayed Launch is tagged with the controller so End's kill can cancel it if the node
		// exits early.
		DOTween.Sequence().InsertCallback(spawnDelay, () => {
			Launch();
		}).SetId(roadObjectController);
	}
	
	public override void End()
	{
		DOTween.Kill(roadObjectController);
		
		Hide();
	}

	protected virtual void Hide()
	{
		if (cachedDriverInstance != null)
		{
			cachedDriverInstance.gameObject.SetActive(false);
		}
	}

	protected virtual void Create()
	{
		// The pooled instance is created only once and reused on later runs of this node, so it is
		// taken from the pool inactive until Launch.
		if (cachedDriverInstance == null)
		{
			cachedDriverInstance = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<Transform>(driverPrefab);
			cachedDriverInstance.gameObject.SetActive(false);
		}
	}

	protected virtual void Launch()
	{
		cachedDriverInstance.gameObject.SetActive(true);
		// Places the driver in world space relative to the car's current transform. driverOffset
		// is a 2D offset with z of 0.
		cachedDriverInstance.position = roadObjectController.CachedTransform.position + (Vector3) driverOffset;
	}
}
