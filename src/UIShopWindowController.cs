/*
 * Controls the shop window. It creates the shop model, fills it with the item list for each tab
 * when the window is initialized, and switches tabs and logs them. InitWindow loads bonus items
 * filtered by one storage item id, consumable items of types First and Medkit, and coin items,
 * then hands the model to the view's InitView. ShowWindow always opens on the Items tab and logs a
 * screen event. OpenShop is the static entry point: it reuses a shop window that is already shown,
 * or shows a new one, before selecting the tab.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class UIShopWindowController : UIMainPanelController
{
    [SerializeField]
    private Canvas currentCanvas;

    public override IWWindowModel CreateModel()
    {
        var uiShopWindowModel = new UIShopWindowModel();
        return uiShopWindowModel;
    }

    public override void UpdateWindow(IWUIWindow window)
    {
        base.UpdateWindow(window);
    }

    public override void ShowWindow(IWUIWindow window)
    {
        base.ShowWindow(window);

        IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Screens:Shop");

        ShowTab(ShopTabType.Items);
    }

    public override void CloseWindow(IWUIWindow window)
    {
        base.CloseWindow(window);
    }

    public override void InitWindow(IWUIWindow window)
    {
        base.InitWindow(window);
        var currentModel = Model as UIShopWindowModel;
        // Copied into a new list, so the model holds its own list rather than whatever the bonus
        // manager returns.
        currentModel.CurrentBonusStorageItems = new List<BonusStorageItem>(IWService<BonusService, IBonusStorageManager>.Instance.Manager.GetBonusStorageItemsWithFilter(new List<string>
        {
            "storageitem/bonus/Taxi"
        }));
        // The consumable items are fetched twice and split by type: First and Medkit go to the
        // Items tab list, and Coins go to the cash list.
        currentModel.CurrentConsumableStorageItems = IWService<ConsumableItemsService, IConsumableItemsManager>.Instance
                                                                                                               .Manager
                                                                                                               .GetAllConsumableStorageItems()
                                                                                                               .Where(x => x.ItemType == ConsumableItemType.First || x.ItemType == ConsumableItemType.Medkit)
                                                                                                               .ToList();
        currentModel.CurrentCashStorageItems = IWService<ConsumableItemsService, IConsumableItemsManager>.Instance
                                                                                                               .Manager
                                                                                                               .GetAllConsumableStorageItems()
                                                                                                               .Where(x => x.ItemType == ConsumableItemType.Coins)
                                                                                                               .ToList();

        WindowView.InitView(currentModel);
    }

    /// <summary>
    /// Receives a raw int, which is cast straight to ShopTabType. The model's change event is
    /// raised only if it has a subscriber; the shop view adds one in its OnModelCreated.
    /// </summary>
    public virtual void OnTabSelection(int tabId)
    {
        var currentModel = Model as UIShopWindowModel;
        currentModel.SelectedShopTabIndex = (ShopTabType)tabId;

        if (currentModel.OnTabSelectionChangedEvent != null)
        {
            currentModel.OnTabSelectionChangedEvent.Invoke();
        }
    }

    /// <summary>
    /// Stores the tab on the model before UpdateView, because the view reads SelectedShopTabIndex
    /// to pick which tab button to select.
    /// </summary>
    public virtual void ShowTab(ShopTabType shopTabId)
    {
        var uishopWindowModel = Model as UIShopWindowModel;
        uishopWindowModel.SelectedShopTabIndex = shopTabId;
        WindowView.UpdateView(uishopWindowModel);

        // Tab types without a case here log no analytics event.
        switch (shopTabId)
        {
            case ShopTabType.Coins:
                IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Screens:Shop:Coins");
                break;

            case ShopTabType.Items:
                IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Screens:Shop:Items");
                break;

            case ShopTabType.Upgrades:
                IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Screens:Shop:Upgrades");
                break;
        }
    }

    public static void OpenShop(ShopTabType shopTabId)
    {
        // Looking up the shown window by name first means an open shop window is reused instead of
        // a second one being shown.
        var showedWindow = IWUIManager.Instance.GetShowedWindowByName("ShopWindow");
        UIShopWindowController uiShopWindowController = null;
        if (showedWindow == null)
        {
            uiShopWindowController = IWUIManager.Instance.ShowWindow("ShopWindow").WindowController as UIShopWindowController;
        }
        else
        {
            uiShopWindowController = showedWindow.WindowController as UIShopWindowController;
        }

        uiShopWindowController.ShowTab(shopTabId);
    }
}
