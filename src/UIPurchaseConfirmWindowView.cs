/*
 * Extends the popup view with a purchase button found under confirmButtonLinker in InitView. Each
 * update passes the model's shop item and confirm title to that button, and a press on it raises
 * OnConfirmedPurchaseEvent.
 */
using UnityEngine;

public class UIPurchaseConfirmWindowView : UIPopupWindowView
{
    #region Variables
     
    [SerializeField] private IWUISubWindowLinker confirmButtonLinker;

    private UIPurchaseButtonViewController confirmButtonViewController;

    #endregion
    #region Public Handlers

    public override void UpdateView (IWWindowModel model)
    {
        base.UpdateView (model);
		
        UIPurchaseConfirmWindowModel tempModel = model as UIPurchaseConfirmWindowModel;

        // Without a shop item, the purchase button is left untouched; InitView must run first, or
        // confirmButtonViewController is null here.
        if (tempModel.CurrentShopItem != null)
        {
            this.confirmButtonViewController.UpdateView (tempModel.CurrentShopItem, tempModel.ConfirmTitle, (shopItem) => { if (tempModel.OnConfirmedPurchaseEvent != null) { tempModel.OnConfirmedPurchaseEvent(); } } );
        }
    }
	
    public override void InitView (IWWindowModel model)
    {
        base.InitView (model);
        
        this.confirmButtonViewController = this.confirmButtonLinker.GetComponentInChildren<UIPurchaseButtonViewController>();
    }
	
    #endregion
}
