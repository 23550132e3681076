/*
 * Starts the Taxi bonus. Entering the state assigns the Taxi bonus config to this object's
 * BonusController and raises BonusActivatedEvent, then waits for the unit to cross a street. On
 * that crossing it makes the pooled taxi, shows it at spawnPosition, and returns both the current
 * unit controller and this object to the pool. The crossing listener is added in OnEnable and
 * removed in OnDisable.
 */
using UnityEngine;
using BehaviourMachine;

public class SpawnTaxiNode : ActionNode {

    #region Properties
    [SerializeField]
    public Transform taxiPrefab;

    [SerializeField]
    public Vector2 spawnPosition;
    #endregion

    #region Fields
    private BonusController bonusController;
    private Transform taxiInstance;
    #endregion

    #region Methods
    public override Status Update() {
        return Status.Running;
    }

    public override void Awake() {
        bonusController = self.GetComponent<BonusController>();
    }

    public override void OnEnable() {
        EventDispatcher.Instance.AddListener<UnitCrossStreetEvent>(OnUnitCrossStreetEventHandler, ListnerPriority.Normal);

        BonusActivatedEvent bonusActivatedEvent = new BonusActivatedEvent();

        // The config is stored on the controller before the event is raised, so listeners can read
        // which bonus became active.
        Bonus bonus = IWService<BonusService, IBonusStorageManager>.Instance.Manager.GetBonusItemByType(BonusType.Taxi).BonusConfig;
        this.bonusController.CurrentBonus = bonus;
        bonusActivatedEvent.CurrentBonusController = this.bonusController;

        EventDispatcher.Instance.Raise(bonusActivatedEvent);
    }

    public override void OnDisable() {
        EventDispatcher.Instance.RemoveListener<UnitCrossStreetEvent>(OnUnitCrossStreetEventHandler, ListnerPriority.Normal);
    }

    public override void Start() {
    }

    public override void End() {
        Hide();
    }

    public virtual void Create() {
        // The taxi is made only once per node, and later calls reuse the same instance.
        if (taxiInstance == null) {
            taxiInstance = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<Transform>(taxiPrefab, true);
            // spawnPosition is a Vector2, so z becomes 0 in the assigned position.
            taxiInstance.position = spawnPosition;
            taxiInstance.rotation = Quaternion.identity;
            // The taxi is kept inactive until Show, so it appears only when a crossing happens.
            taxiInstance.gameObject.SetActive(false);
        }
    }

    public virtual void Show() {
        taxiInstance.gameObject.SetActive(true);
    }

    public virtual void Hide() {
        
    }

    protected virtual void OnUnitCrossStreetEventHandler(UnitCrossStreetEvent unitCrossStreetEvent) {
        Create();
        Show();

        // These are returned after Show, so the taxi is already visible when the unit and this
        // bonus object leave.
        IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.CurrentUnitController);
        IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(this.self);
    }
    #endregion
}
