/*
 * Grants one Taxi consumable to the player's profile each time this state is entered, looking up
 * the item by type and adding it to storage by its Uid.
 */
using UnityEngine;
using BehaviourMachine;

public class ReciveTaxiBonusNode : ActionNode {

    #region Fields
    private BonusController bonusController;
    #endregion

    #region Methods
    public override Status Update() {
        // Reports Failure on every tick, so the grant in OnEnable is the node's whole effect.
        return Status.Failure;
    }

    public override void Awake() {
        this.bonusController = self.GetComponent<BonusController>();
    }

    public override void OnEnable() {
        ConsumableStorageItem taxiItem = IWService<ConsumableItemsService, IConsumableItemsManager>.
            Instance.
            Manager.
            GetItemByType(ConsumableItemType.Taxi);
        IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.AddStorageItem(taxiItem.Uid, 1);
    }

    public override void OnDisable() {
    }

    public override void Start() {
    }

    public override void End() {
    }
    #endregion
}
