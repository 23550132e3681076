/*
 * Controls the order alert window, which offers to hire a unit for an order or to replace the
 * order. CreateModel subscribes to the model's unit-purchased callback. The view invokes that
 * callback after a purchase, and the controller then selects the hired unit, logs the event and
 * closes the window. ShowOrderInfo stores the order, refreshes the window and raises the show-info
 * callback that the view uses to fill itself in. The replace action asks for confirmation before
 * changing the order on the map.
 */
using UnityEngine;

public class UIOrderAlertWindowController : IWWindowController
{
    public override IWWindowModel CreateModel()
    {
        UIOrderAlertWindowModel model = new UIOrderAlertWindowModel();
        // Subscribed as soon as the model exists, so the handler is in place before the view can
        // raise the event.
        model.OnUnitPurchasedEvent += OnUnitPurchasedEventHandler;
        return model;
    }

    public override void ShowWindow(IWUIWindow window)
    {
        base.ShowWindow(window);

        IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Screens:UnknownRecipe");
    }

    public override void UpdateWindow(IWUIWindow window)
    {
        base.UpdateWindow(window);
    }

    private void OnUnitPurchasedEventHandler(UnitStorageItem unitStorageItem)
    {
        // The hired unit's type becomes the profile's selected unit.
        IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.SelectedUnit = unitStorageItem.CurrentUnitType;

        IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Screens:UnknownRecipe:Hired:" + unitStorageItem.CurrentUnitType.ToString());

        // Closes the alert with a 0.2 argument, the same value used after a replace.
        CloseCurrentWindow(0.2f);
    }

    public void ReplaceOrderButtonEvent()
    {
        // Opens the shared popup window and casts its controller to UIPopupWindowController.
        UIPopupWindowController popupWindowController = IWUIManager.Instance.ShowWindow("PopupWindow").WindowController as UIPopupWindowController;

        popupWindowController.ShowPopup(
            IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("replace.order.message", "no text"),
            IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("replace.order.title", "no text"),
            IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("replace.order.button.replace", "no text"),
            IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("replace.order.button.cancel", "no text"),
            () =>
            {
                UIOrderAlertWindowModel ownerModel = Model as UIOrderAlertWindowModel;
                // Uses the CurrentOrder stored by ShowOrderInfo, so that method must have run
                // first.
                IWSingletonMonoBehaviour<MapController>.Instance.ReplaceOrderOnMap(ownerModel.CurrentOrder);

                // The region is looked up from the order's RegionUid to log its level in the
                // analytics event.
                Region region = IWService<RegionService, RegionManager>.Instance.Manager.GetStorageItem(ownerModel.CurrentOrder.RegionUid);
                IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Area:" + region.RegionLevel + ":Order:Replaced");
                IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Screens:UnknownRecipe:Replaced:" + ownerModel.CurrentOrder.OrderItemType.ToString());

                CloseCurrentWindow(0.2f);
                return;
            },
            () =>
            {
                // Cancelling leaves the order and the alert unchanged.
                return;
            }
            );
    }

    public virtual void ShowOrderInfo(Order order)
    {
        // The order is stored before the refresh and before the event, so both see it.
        UIOrderAlertWindowModel ownerModel = Model as UIOrderAlertWindowModel;
        ownerModel.CurrentOrder = order;
        UpdateWindow(Window);

        // Raised only when something has subscribed; the view subscribes in OnModelCreated.
        if (ownerModel.OnShowOrderInfoEvent != null)
        {
            ownerModel.OnShowOrderInfoEvent(order);
        }
    }
}
