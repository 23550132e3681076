/*
 * A behaviour-machine action node that hands a picked-up bonus to the game session as soon as the
 * node starts, then returns its own object to the pool. Awake caches the container controller on
 * the same object and one reusable event. Start calls Activate, and Update reports Complete at
 * once.
 */
using UnityEngine;
using BehaviourMachine;
using System;

[Serializable]
public class BonusActivateNode : ActionNode
{
    [SerializeField]
    public FsmEvent onCompleteEvent;

	[SerializeField]
	public Transform
		bonusControllerPrefab;

	private BonusContainerController
		bonusContainerController;

	private BonusActivatedEvent
		cachedBonusActivatedEvent;

	public override Status Update()
	{
		return Status.Complete;
	}

	public override void Awake()
	{
		bonusContainerController = self.GetComponent<BonusContainerController>();
		// One event object is reused for every raise, so its CurrentBonusController is overwritten
		// on each new activation.
		cachedBonusActivatedEvent = new BonusActivatedEvent();
	}

	public override void OnEnable()
	{
	}

	public override void OnDisable()
	{
	}

	public override void Start()
	{
		this.Activate();
	}

	public override void End()
	{
	}

    public virtual void Activate()
    {
        // If the session already runs this bonus type, that controller's duration is restarted
        // with the bonus's Duration, except for Carnival, which is only logged. Otherwise a pooled
        // BonusController is created from bonusControllerPrefab, initialised with the bonus and
        // announced through BonusActivatedEvent.
        if (IWService<GameSessionService, GameSessionController>.Instance.Manager.IsBonusActive(this.bonusContainerController.CurrentBonus.BonusType))
        {
            if (bonusContainerController.CurrentBonus.BonusType != BonusType.Carnival)
            {
                BonusController bonusController = IWService<GameSessionService, GameSessionController>.Instance.Manager.GetActiveBonusController(bonusContainerController.CurrentBonus.BonusType);

                bonusController.RestartDuration(bonusContainerController.CurrentBonus.Duration);
            }

            Debug.Log("extend bonus: " + bonusContainerController.CurrentBonus.BonusType);
        }
        else
        {
            BonusController bonusController = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<BonusController>(this.bonusControllerPrefab, true);

            bonusController.Init(bonusContainerController.CurrentBonus);

            cachedBonusActivatedEvent.CurrentBonusController = bonusController;
            EventDispatcher.Instance.Raise(cachedBonusActivatedEvent);

            Debug.Log("launch bonus: " + bonusContainerController.CurrentBonus.BonusType);
        }

        // Runs on both branches, so the container goes back to the pool after every activation.
        IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(this.self);
    }
}
