/*
 * Shows one bonus upgrade entry: its localized title and description, its icon, an upgrade
 * progress bar, and either a purchase button or a maxed-out panel. The number of upgrades already
 * owned comes from the profile's storage container for the bonus. That number fills the progress
 * bar and also indexes the bonus's shop items sorted by Uid, so the next tier to buy is the item
 * at that position. A purchase goes through the shop manager, and its callback runs UpdateView
 * again so the new amount is shown.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class UIBonusItemViewController : NSUIEntityItemViewController<BonusStorageItem>
{
    [SerializeField]
    TMP_Text titleLabel;

    [SerializeField]
    Image iconImage;

    [SerializeField]
    TMP_Text description;

    [SerializeField]
    UIValueProgressBar upgradeProgressBar;

    [SerializeField]
    CanvasGroup maxUpgradeView;

    [SerializeField]
    UIPurchaseButtonViewController purchaseButtonViewController;

    public override void UpdateView(BonusStorageItem entity)
    {
        base.UpdateView(entity);

        titleLabel.text = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid(
            string.Format("title.name.{0}", entity.BonusConfig.BonusType.ToString()), "no text");

        iconImage.sprite = IWService<IconService, IconManager>.Instance.Manager.GetSpriteById(entity.Uid);

        var storageContainer = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.GetStorageItemContainer(entity.Uid);

        description.text = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("description." + entity.Uid, "no text");

        var currentBonusDuration = IWService<BonusService, IBonusStorageManager>.Instance.Manager.GetBonusDuration(entity.BonusConfig.BonusType);
        var maxbonusDuration = IWService<BonusService, IBonusStorageManager>.Instance.Manager.GetBonusMaxDuration(entity.BonusConfig.BonusType);

        // The bar is filled to Amount divided by a fixed target of 5. The label puts the current
        // bonus duration into the localized format, whose fallback has a single {0} slot.
        upgradeProgressBar.UpdateView(5, storageContainer.Amount,
                      string.Format(IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.upgrade.progressbar", "+{0} streets"), currentBonusDuration));

        var bonusShopItems = IWService<ShopService, ShopManager>.Instance.Manager.GetShopItemsByPurchaseableItem(entity);

        // More shop items than owned upgrades means a tier is left. For example, with 3 items and
        // Amount 2 the button offers the third item in Uid order, while Amount 3 shows the max
        // view.
        if (bonusShopItems.Count > storageContainer.Amount)
        {
            purchaseButtonViewController.gameObject.SetActive(true);
            maxUpgradeView.gameObject.SetActive(false);

            var targetShopItem = bonusShopItems.OrderBy(x => x.Uid).ToList()[storageContainer.Amount];
            // The localized button text gets a leading "+", and any {0} in it is replaced by 1.
            purchaseButtonViewController.UpdateView(targetShopItem, string.Format("+" + IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.upgrade.button", "no text"), 1),
            _ =>
            {
                OnUpgradeButtonEvent();
            });
        }
        else
        {
            purchaseButtonViewController.gameObject.SetActive(false);
            maxUpgradeView.gameObject.SetActive(true);
        }
    }

    public override void InitView(BonusStorageItem entity)
    {
        base.InitView(entity);
        UpdateView(entity);
    }

    /// <summary>
    /// The target item is computed again here instead of being captured in the click lambda, so it
    /// uses the amount at click time. It depends on the same count check that made the button
    /// visible; otherwise the index would fall outside the list.
    /// </summary>
    protected virtual void OnUpgradeButtonEvent()
    {
        var storageContainer = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.GetStorageItemContainer(CurrentEntity.Uid);
        var bonusShopItems = IWService<ShopService, ShopManager>.Instance.Manager.GetShopItemsByPurchaseableItem(CurrentEntity);
        var targetShopItem = bonusShopItems.OrderBy(x => x.Uid).ToList()[storageContainer.Amount];

        OnUpgradeConfirmed(targetShopItem);
    }

    protected virtual void OnUpgradeConfirmed(IShopItem shopItem)
    {
        IWService<ShopService, ShopManager>.Instance.Manager.PurchaseItem(CurrentEntity, shopItem, _ =>
        {
            UpdateView(CurrentEntity);
        });
    }
}
