/*
 * Holds a collectible's item type and shows the matching icon.
 */
using UnityEngine;
using TMPro;

public class ItemContainerController : CoreObjectController
{
	[SerializeField]
	private SpriteRenderer itemIcon;

	private ConsumableItemType itemType;

	public ConsumableItemType ItemType
	{
		get
		{
			return itemType;
		}
		set
		{
			// Only Init refreshes the icon, so setting the type through this property leaves the
			// old sprite on screen.
			itemType = value;
		}
	}

	public virtual void Init(ConsumableItemType itemType)
	{
		this.itemType = itemType;

		itemIcon.sprite = IWService<IconService, IconManager>.Instance.Manager.GetSpriteById(IWService<ConsumableItemsService, IConsumableItemsManager>.Instance.Manager.GetItemByType(itemType).Uid);
	}
}
