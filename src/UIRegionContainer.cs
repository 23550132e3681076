/*
 * CreateItems clones the template once per controller, in list order. UpdateItems later pairs
 * buttons with controllers by index, so both calls need the same list in the same order.
 * UpdateItem shows a button only when the region has a shop item and is not unlocked yet, and it
 * picks a buy or an unlock-at-level title. A click checks the level again and, once the shop's
 * callback runs, unlocks the region and refreshes the same button, which then hides.
 */
using System.Collections.Generic;
using UnityEngine;

// One purchase button per locked region of the map: buying the region's shop item unlocks it.
public class UIRegionContainer : IWBaseMonoBehaviour
{
    #region Fields
    [SerializeField]
    private UIPurchaseButtonViewController regionItemTemplate;

    private List<UIPurchaseButtonViewController> items = new List<UIPurchaseButtonViewController>();
    #endregion

    #region Methods
    public virtual void CreateItems(List<RegionController> regionControllers)
    {
        // Clones copy the template's inactive state, but UpdateItem sets each clone's own active
        // state right after.
        regionItemTemplate.gameObject.SetActive(false);

        foreach (RegionController regionController in regionControllers)
        {
            UIPurchaseButtonViewController item = Instantiate(regionItemTemplate, CachedTransform);
            item.name = regionController.name;
            items.Add(item);
            UpdateItem(item, regionController);
        }
    }

    public virtual void UpdateItems(List<RegionController> regionControllers)
    {
        // Runs only over the shorter of the two lists; any extra buttons or controllers are left
        // unchanged.
        for (int i = 0; i < regionControllers.Count && i < items.Count; i++)
        {
            UpdateItem(items[i], regionControllers[i]);
        }
    }

    public virtual void ClearItems()
    {
        foreach (UIPurchaseButtonViewController item in items)
        {
            Destroy(item.gameObject);
        }

        items.Clear();
    }

    protected virtual void UpdateItem(UIPurchaseButtonViewController item, RegionController regionController)
    {
        Region region = regionController.CurrentRegion;
        // A controller with no current region gets no shop item, so its button is hidden.
        IShopItem shopItem = region != null ? IWService<ShopService, ShopManager>.Instance.Manager.GetShopItemByPurchaseableItem(region) : null;
        bool isLocked = shopItem != null && !IWService<RegionService, RegionManager>.Instance.Manager.IsRegionUnlocked(region);

        item.gameObject.SetActive(isLocked);
        if (!isLocked)
        {
            return;
        }

        // Below the required level, the localized "label.unlock.at" text is formatted with
        // NeedPlayerLevel as argument 0.
        string title = IsLevelReached(region)
            ? IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("label.buy", "no text")
            : string.Format(IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("label.unlock.at", "no text"), region.NeedPlayerLevel);

        item.UpdateView(shopItem, title, _ => PurchaseRegion(item, regionController));
    }

    protected virtual void PurchaseRegion(UIPurchaseButtonViewController item, RegionController regionController)
    {
        // The button also stays clickable below the required level, so the level is checked here
        // before buying.
        if (!IsLevelReached(regionController.CurrentRegion))
        {
            Debug.Log("[UIRegionContainer] " + regionController.CurrentRegion.Uid + " needs level " + regionController.CurrentRegion.NeedPlayerLevel);
            return;
        }

        IWService<ShopService, ShopManager>.Instance.Manager.PurchaseItem(regionController.CurrentRegion, purchasedItem =>
        {
            regionController.Unlock();
            UpdateItem(item, regionController);
        });
    }

    protected virtual bool IsLevelReached(Region region)
    {
        return IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentPlayerLevel.CurrentLevel >= region.NeedPlayerLevel;
    }
    #endregion
}
