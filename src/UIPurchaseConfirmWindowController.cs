/*
 * Popup controller for confirming a purchase. Its model also carries the shop item, and the
 * model's purchase event is wired to the normal confirm path, so pressing the purchase button
 * closes the window and runs onConfirmed.
 */
using UnityEngine;
using System;

public class UIPurchaseConfirmWindowController : UIPopupWindowController
{
    #region Handlers

	public override IWWindowModel CreateModel ()
    {
        UIPurchaseConfirmWindowModel tempModel = new UIPurchaseConfirmWindowModel();
		
        tempModel.OnConfirmedPurchaseEvent += this.OnConfirmedPurchaseEventHandler;

        return tempModel;
    }

    public override void UpdateWindow (IWUIWindow window)
    {
        base.UpdateWindow(window);
    }

    public virtual void OnConfirmedPurchaseEventHandler()
    {
        OnConfirmedButtonEvent();
    }
	
    public virtual void ShowPopup (string message, string title, string confirmTitle, IShopItem shopItem, Action onConfirmed, Action onCanceled)
    {
        UIPurchaseConfirmWindowModel tempModel = this.Model as UIPurchaseConfirmWindowModel;
		
        tempModel.CurrentShopItem = shopItem;
       
        tempModel.ConfirmTitle = confirmTitle;
        
        // The shop item and confirm title are set first because base.ShowPopup ends by updating
        // the view, which reads them.
        base.ShowPopup (message, title, onConfirmed, onCanceled);
    }
    
    #endregion
}
