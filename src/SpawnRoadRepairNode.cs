/*
 * Spawns a road-repair object that blocks a road line and shakes the camera. OnEnable reads the
 * street's road lines and the camera shaker. Start then runs Create, which picks a lane, places a
 * pooled repair object on it with an offset, marks the lane blocked and shakes the camera, and
 * then Show activates the object. RoadRepairProcessNode later unblocks the lane.
 */
using BehaviourMachine;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class SpawnRoadRepairNode : ActionNode
{
	[SerializeField]
	public Transform roadRepairPrefab;

	[SerializeField]
	public Vector2 positionOffset;

	private BonusController bonusController;
	/// <summary>
	/// Pooled repair object made by the last Create; Show activates it.
	/// </summary>
	private Transform roadRepairInstance;
	private List<RoadLineController> cachedRoadLineControllers;
	private GameCameraShaker gameCameraShaker;

	public override Status Update()
	{
		return Status.Running;
	}

	public override void Awake()
	{
		bonusController = self.GetComponent<BonusController>();
	}

	public override void OnEnable()
	{
		cachedRoadLineControllers = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.RoadLineControllers;
		gameCameraShaker = IWService<GameSessionService, GameSessionController>.Instance.Manager.GameCamera.GetComponent<GameCameraShaker>();
	}

	public override void OnDisable()
	{

	}

	public override void Start()
	{
		Create();
		Show();
	}

	public override void End()
	{
		Hide();
	}

	public virtual void Create()
	{
		RoadLineController randomRoadLineController = GetRandomRoadLine();
		// With no free lane, any lane is chosen at random, even one that is already blocked or
		// busy.
		if(randomRoadLineController == null)
		{
			int roadLineIndex = Random.Range(0, cachedRoadLineControllers.Count);
			randomRoadLineController = cachedRoadLineControllers[roadLineIndex];
		}
		// For example, a lane at (2, -1) with an offset of (0, 0.5) gives (2, -0.5). The Vector2
		// is assigned to a 3D position, so z becomes 0.
		Vector2 randomRoadLinePosition = new Vector2(randomRoadLineController.CachedTransform.position.x, randomRoadLineController.CachedTransform.position.y) + positionOffset;

		roadRepairInstance = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<Transform>(roadRepairPrefab, true);
		roadRepairInstance.position = randomRoadLinePosition;
		roadRepairInstance.rotation = Quaternion.identity;

		RoadRepairController roadRepairController = roadRepairInstance.GetComponent<RoadRepairController>();
		roadRepairController.BlockedRoadLine = randomRoadLineController;
		// The block flag is set on the lane object that the repair controller keeps, so the same
		// lane can be unblocked when the repair ends.
		roadRepairController.BlockedRoadLine.IsBlocked = true;
		gameCameraShaker.Shake(0.3f);
	}

	public virtual void Show()
	{
		roadRepairInstance.gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		
	}

	protected virtual RoadLineController GetRandomRoadLine()
	{
		// Where is lazy, so Count and ElementAtOrDefault below each run this filter again over the
		// current lane flags.
		IEnumerable<RoadLineController> filteredRoadLineControllers = cachedRoadLineControllers.Where(x => x.IsBlocked == false && x.IsBusy == false);

		// Unity's integer Random.Range excludes the upper bound. With no free lanes it returns 0,
		// and ElementAtOrDefault then gives null, which sends Create to its fallback.
		int roadRepairRandomIndexElement = UnityEngine.Random.Range(0, filteredRoadLineControllers.Count());

		RoadLineController roadLineController = filteredRoadLineControllers.ElementAtOrDefault(roadRepairRandomIndexElement);

		return roadLineController;
	}
}
