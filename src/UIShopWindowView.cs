/*
 * Shop window view that builds the three item lists once in InitView. On each tab change, it moves
 * tab pages into or out of the scroll view and refreshes the list for the chosen tab. UpdateView
 * selects the tab button for the model's selected tab. The controller's OnTabSelection raises the
 * model event that OnModelCreated connected to this view's handler.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class UIShopWindowView : UIMainPanelView
{
    [SerializeField]
    private ShopTabLinkerContainer shopTabLinkerContainer;

    [SerializeField]
    private ShopTabViewLinkerContainer shopTabViewLinkerContainer;

    [SerializeField]
    private UIBonusItemsContainer bonusItemsContainer;

    [SerializeField]
    private UIConsumableItemsContainer consumableItemsContainer;

    [SerializeField]
    private UIConsumableItemsContainer cashItemsContainer;    

    [SerializeField]
    private RectTransform scrollViewContainer;

    [SerializeField]
    private RectTransform currentCanvasRect;

    public override void UpdateView(IWWindowModel model)
    {
        base.UpdateView(model);
        var currentModel = Model as UIShopWindowModel;
        shopTabLinkerContainer.GetResourceByType(currentModel.SelectedShopTabIndex).Select();
    }

    public override void InitView(IWWindowModel model)
    {
        base.InitView(model);
        var currentModel = Model as UIShopWindowModel;

        // A list the model left null is skipped, so its container gets no items.
        if (currentModel.CurrentBonusStorageItems != null)
        {
            bonusItemsContainer.CreateItems(currentModel.CurrentBonusStorageItems);
        }

        if (currentModel.CurrentConsumableStorageItems != null)
        {
            consumableItemsContainer.CreateItems(currentModel.CurrentConsumableStorageItems);
        }

        if (currentModel.CurrentCashStorageItems != null)
        {
            cashItemsContainer.CreateItems(currentModel.CurrentCashStorageItems);
        }
    }

    public override void OnModelCreated(IWWindowModel model)
    {
        base.OnModelCreated(model);
        var currentModel = model as UIShopWindowModel;
        currentModel.OnTabSelectionChangedEvent += OnTabSelectionChangedEventHandler;
    }

    protected virtual void OnTabSelectionChangedEventHandler()
    {
        var currentModel = Model as UIShopWindowModel;
        // Unselected pages are moved out of the scroll view, under the parent of the canvas rect.
        // Only the selected page remains under scrollViewContainer, and its local position is
        // reset to the container's origin.
        foreach (var shopTabPage in shopTabViewLinkerContainer.PrefabsLinkers)
        {
            if (shopTabPage.CurrentType != currentModel.SelectedShopTabIndex)
            {
                shopTabPage.Resource.SetParent(currentCanvasRect.parent);
            }
        }

        shopTabViewLinkerContainer.GetResourceByType(currentModel.SelectedShopTabIndex).SetParent(scrollViewContainer);
        shopTabViewLinkerContainer.GetResourceByType(currentModel.SelectedShopTabIndex).localPosition = Vector3.zero;

        // Only the visible tab's container is refreshed; the other tabs update when they are
        // selected again.
        switch (currentModel.SelectedShopTabIndex)
        {
            case ShopTabType.Items:
                consumableItemsContainer.UpdateItems(currentModel.CurrentConsumableStorageItems);
                break;

            case ShopTabType.Upgrades:
                bonusItemsContainer.UpdateItems(currentModel.CurrentBonusStorageItems);
                break;

            case ShopTabType.Coins:
                cashItemsContainer.UpdateItems(currentModel.CurrentCashStorageItems);
                break;
        }
    }
}
