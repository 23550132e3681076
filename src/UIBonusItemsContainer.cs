/*
 * Bonus list container whose Awake assigns the serialized bonus view as its default item view
 * controller.
 */
using UnityEngine;

public class UIBonusItemsContainer : NSUIEntityItemContainer<BonusStorageItem>
{
    [SerializeField]
    UIBonusItemViewController bonusViewController;

    protected override void Awake()
    {
        base.Awake();
        DefaultEntityItemViewController = bonusViewController;
    }
}
