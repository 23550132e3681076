/*
 * Credits one caught item of the container's type and then recycles the container. Start calls
 * Activate, which adds one item to the consumables manager and bumps the active session's
 * CollectedItems tally for that type. It then spawns a pooled catch popup at the container's
 * position and returns the container to the pool. The container's item type is read from the
 * ItemContainerController cached in Awake, so Awake must run before Start.
 */
using BehaviourMachine;
using DG.Tweening;
using UnityEngine;

public class ConsumableItemAddNode : ActionNode
{
	[SerializeField]
	public FsmEvent onCompleteEvent;

	private ItemContainerController coreObjectController;

	/// <summary>
	/// Reports success at once, because all the work is done in Start.
	/// </summary>
	public override Status Update()
	{
		return Status.Success;
	}

	public override void Awake()
	{
		coreObjectController = self.GetComponent<ItemContainerController>();
	}

	public override void OnEnable()
	{

	}

	public override void OnDisable()
	{
	
	}

	public override void Start()
	{
		Activate();
	}

	public override void End()
	{
		
	}

	public virtual void Activate()
	{
		IWService<ConsumableItemsService, IConsumableItemsManager>.Instance.Manager.AddItems(coreObjectController.ItemType, 1);

		// A type seen for the first time is added at 0 and then incremented below, so the first
		// catch of a type leaves a tally of 1 and later catches add 1 each.
		if(!IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CollectedItems.ContainsKey(coreObjectController.ItemType))
		{
			IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CollectedItems.Add(coreObjectController.ItemType, 0);
		}

		IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CollectedItems[coreObjectController.ItemType]++;
		// The popup comes from the pool, so its position and rotation are set on every spawn
		// instead of being left from an earlier use.
		ItemCatchViewController itemCatchViewController = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<ItemCatchViewController>("item.catch.controller", true);
		itemCatchViewController.CachedTransform.position = coreObjectController.CachedTransform.position;
		itemCatchViewController.CachedTransform.rotation = Quaternion.identity;
		itemCatchViewController.Init(coreObjectController.ItemType, 1);

		// Returning the container comes last because every step above still reads its item type
		// and position.
		IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(self);
	}
}
