/*
 * Container for shop item packs; Awake runs base setup first, then assigns the serialized pack
 * view controller as the default item view controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIConsumableItemPackContainer : NSUIEntityItemContainer<ShopItem>
{
    [SerializeField]
    private UIConsumableItemPackViewController consumableItemPackViewController;

    protected override void Awake()
    {
        base.Awake();
        DefaultEntityItemViewController = consumableItemPackViewController;
    }
}
