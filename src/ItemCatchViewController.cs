/*
 * Fills the catch popup with an amount label and the item's icon, and plays a pickup sound each
 * time it is initialised.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class ItemCatchViewController : CoreObjectController
{
	[SerializeField]
	private SpriteRenderer itemIcon;

	[SerializeField]
	private TMP_Text amountLabel;

	public virtual void Init(ConsumableItemType itemType, int amount)
	{
		amountLabel.text = amount.ToString();

		// The icon is found in two steps: the item type gives an item record, whose Uid is then
		// used as the sprite id in the icon manager.
		itemIcon.sprite = IWService<IconService, IconManager>.Instance.Manager.GetSpriteById(IWService<ConsumableItemsService, IConsumableItemsManager>.Instance.Manager.GetItemByType(itemType).Uid);

		IWService<NSAudioService, IWAudioManager>.Instance.Manager.PlayOneShot("sound.trophy.coins", 0.0f);
	}
}
