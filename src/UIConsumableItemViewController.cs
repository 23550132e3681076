/*
 * Shows one consumable item in the shop: its localized title and description, the amount the
 * player holds, its icon, and a nested container of the shop packs that sell it. InitView creates
 * the pack views from the shop items for this entity, and UpdateView refreshes them from a newly
 * fetched list. Both calls pass the same list of three shop item Uids taken from config. While
 * enabled, the view listens for purchases, animates the bought pack's icon flying to this item's
 * icon, and then refreshes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class UIConsumableItemViewController : NSUIEntityItemViewController<ConsumableStorageItem>
{
    [SerializeField]
    private TMP_Text titleLabel;

    [SerializeField]
    TMP_Text descriptionLabel;

    [SerializeField]
    private TMP_Text currentAmountLabel;

    [SerializeField]
    private Image iconImage;

    [SerializeField]
    private UIConsumableItemPackContainer consumableItemPackContainer;

    [SerializeField]
    private UIFlyingItemsViewController flyItemsViewController;

    private List<ShopItem> cachedShopItems;

    public override void UpdateView(ConsumableStorageItem entity)
    {
        base.UpdateView(entity);
        titleLabel.text = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.name." + entity.ItemType.ToString(), "no text");

        // Coins are read from the profile's cash balance for the Coins currency; every other item
        // type uses its storage container amount.
        if (entity.ItemType == ConsumableItemType.Coins)
        {
            currentAmountLabel.text = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentCashes[Currency.Coins].Amount.ToString();
        }
        else
        {
            currentAmountLabel.text = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.GetStorageItemContainer(entity.Uid).Amount.ToString();
        }

        iconImage.sprite = IWService<IconService, IconManager>.Instance.Manager.GetSpriteById(entity.Uid);
        // The description label is optional and is skipped when it is not assigned.
        if (descriptionLabel != null)
        {
            descriptionLabel.text = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("description." + entity.Uid, "no text");
        }

        // The result is kept in cachedShopItems and handed to the pack container. InitView makes
        // the same call, so both lists are built the same way.
        cachedShopItems = IWService<ShopService, ShopManager>.Instance.Manager.GetShopItemsByPurchaseableItem(entity, new List<string> { IWService<ConfigService, RRConfig>.Instance.Manager.FBLoginShopItemUid,
            IWService<ConfigService, RRConfig>.Instance.Manager.KongLoginShopItemUid,
            IWService<ConfigService, RRConfig>.Instance.Manager.SpecAdRewardShopItemUid });
        consumableItemPackContainer.UpdateItems(cachedShopItems);
    }

    public override void InitView(ConsumableStorageItem entity)
    {
        base.InitView(entity);
        cachedShopItems = IWService<ShopService, ShopManager>.Instance.Manager.GetShopItemsByPurchaseableItem(entity, new List<string> { IWService<ConfigService, RRConfig>.Instance.Manager.FBLoginShopItemUid,
                                                                                                                                   IWService<ConfigService, RRConfig>.Instance.Manager.KongLoginShopItemUid,
                                                                                                                                   IWService<ConfigService, RRConfig>.Instance.Manager.SpecAdRewardShopItemUid });
        consumableItemPackContainer.CreateItems(cachedShopItems);
    }

    protected virtual void OnEnable()
    {
        EventDispatcher.Instance.AddListener<PurchasedItemEvent>(OnPurchasedItemEventHandler, ListnerPriority.Normal);
    }

    protected virtual void OnDisable()
    {
        EventDispatcher.Instance.RemoveListener<PurchasedItemEvent>(OnPurchasedItemEventHandler, ListnerPriority.Normal);
    }

    protected virtual void OnPurchasedItemEventHandler(PurchasedItemEvent purchasedItemEvent)
    {
        // Purchases paid in Real or Reward currency return here, with no animation and no refresh.
        if (purchasedItemEvent.TargetShopItem.CurrentPrice.Currency == Currency.Real
            || purchasedItemEvent.TargetShopItem.CurrentPrice.Currency == Currency.Reward)
        {
            return;
        }
        // The pack view is found by Uid. If the purchased item is not one of this item's packs,
        // nothing flies, but the view still refreshes below.
        var itemViewControllter = GetItemViewControllerByShopItem(purchasedItemEvent.TargetShopItem);
        if (itemViewControllter != null)
        {
            flyItemsViewController.FlyTo(itemViewControllter.CachedTransform.position, iconImage.transform.position, iconImage.sprite,
                            purchasedItemEvent.TargetShopItem.Amount, false); 
        }
        UpdateView(CurrentEntity);
    }

    /// <summary>
    /// Scans the pack container's items in order, comparing Uids, and returns the first match or
    /// null.
    /// </summary>
    protected virtual NSUIEntityItemViewController<ShopItem> GetItemViewControllerByShopItem(IShopItem shopItem)
    {
        for (int i = 0; i < consumableItemPackContainer.Items.Count; i++)
        {
            if (consumableItemPackContainer.Items[i].CurrentEntity.Uid.Equals(shopItem.Uid))
            {
                return consumableItemPackContainer.Items[i];
            }
        }
        return null;
    }
}
