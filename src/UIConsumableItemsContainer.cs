/*
 * Consumable item list container; after base Awake it sets the serialized consumable view
 * controller as the default item view controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIConsumableItemsContainer : NSUIEntityItemContainer<ConsumableStorageItem>
{
    [SerializeField]
    UIConsumableItemViewController consumableItemViewController;

    protected override void Awake()
    {
        base.Awake();
        DefaultEntityItemViewController = consumableItemViewController;
    }
}
