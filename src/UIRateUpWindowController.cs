/*
 * Controls the rate-up popup. A static entry point counts down a call counter and, once an order
 * has been delivered and the other conditions hold, opens the popup. Its yes answer leads to a
 * store popup and its no answer to a feedback popup. Each branch resets the counter or logs a
 * design analytics event, and ShowWindow also logs the screen.
 */
using UnityEngine;

public class UIRateUpWindowController : UIPopupWindowController
{
    #region Handlers

	public override IWWindowModel CreateModel ()
    {
        UIRateUpWindowModel tempModel = new UIRateUpWindowModel();
		
        return tempModel;
    }

    public override void ShowWindow(IWUIWindow window)
    {
        base.ShowWindow (window);
        
        NSGameAnalyticsService.Instance.Manager.LogDisignEvent("Screens:RateUp");
    }

    public override void UpdateWindow (IWUIWindow window)
    {
        base.UpdateWindow(window);
    }

    public static void TryToShowRateUpWindow()
    {   
        // Decremented on every call, whether or not the popup appears, so the counter measures
        // calls. For example, at 1 it becomes 0 and, if the order and interstitial checks pass,
        // the popup shows; if they fail, it keeps falling to -1 and below and still qualifies on a
        // later call.
        LocalUserSettignsService.Instance.Manager.RateUpDelay--;

        if (OrderService.Instance.Manager.SelectedOrder != null && OrderService.Instance.Manager.SelectedOrder.IsDelivered && NSSupersonicService.Instance.Manager.CurrentInterstitialDelay > 0 && LocalUserSettignsService.Instance.Manager.RateUpDelay <= 0)
        {
            // After showing, 10 more calls must pass before the counter reaches 0 again, unless
            // one of the answers below overwrites it.
            LocalUserSettignsService.Instance.Manager.RateUpDelay = 10;
            
            // ShowWindow returns the opened window, whose controller is cast to this type; the
            // cast yields null if RateUpWindow uses another controller.
            UIRateUpWindowController pupWindow = IWUIManager.Instance.ShowWindow("RateUpWindow").WindowController as UIRateUpWindowController;

            string title = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("rate.title", "no text");
            string message = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid ("rate.message", "no text");
            string rateButtonTitle = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid ("rate.button.yes", "no text");
            string cancelButtonTitle = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid ("rate.button.no", "no text");

			// Yes opens a second, generic PopupWindow that asks about the store; it is opened from
			// inside the confirm callback, after this window's close has been requested.
			pupWindow.ShowPopup(message, title, rateButtonTitle, cancelButtonTitle, () => {

				string title2 = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("store.title", "no text");
				string message2 = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("store.message", "no text");

				UIPopupWindowController pupWindow2 = IWUIManager.Instance.ShowWindow("PopupWindow").WindowController as UIPopupWindowController;
				pupWindow2.ShowPopup(message2, title2, 
                                     IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("store.button.yes", "no text"), 
                                     IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("store.button.no", "no text"), 
				                    () => {

					                // Going to the store sets the counter to a million, so a
					                // million more calls must pass before the popup can show
					                // again.
					                IWService<RateUpService, RateUpManager>.Instance.Manager.OpenRateUp();

					                LocalUserSettignsService.Instance.Manager.RateUpDelay = 1000000;

                                     NSGameAnalyticsService.Instance.Manager.LogDisignEvent("Screens:RateUp:Rated");
                                     
				                }, () => {
                                
                                     // Declining the store leaves the counter at the 10 set when
                                     // the popup opened.
                                     NSGameAnalyticsService.Instance.Manager.LogDisignEvent("Screens:RateUp:NoRated");
                                    
					            });
            }, () => {
                // Declining to rate sets the counter to 15 instead of 10, then offers a feedback
                // popup whose yes opens a web page in the browser.
                LocalUserSettignsService.Instance.Manager.RateUpDelay = 15;

                string title3 = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("feedback.title", "no text");
                string message3 = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("feedback.message", "no text");

                UIPopupWindowController pupWindow3 = IWUIManager.Instance.ShowWindow("PopupWindow").WindowController as UIPopupWindowController;
                pupWindow3.ShowPopup(message3, title3, () => {

                    Application.OpenURL("http://www.kongregate.com/forums/9268-kongregate-published-games");

                    // Both feedback answers only log an event; neither changes the counter again.
                    NSGameAnalyticsService.Instance.Manager.LogDisignEvent("Screens:RateUp:Feedback");

                }, () => {

                    NSGameAnalyticsService.Instance.Manager.LogDisignEvent("Screens:RateUp:NoFeedback");

                });
            });

        }
    }

    #endregion
}
