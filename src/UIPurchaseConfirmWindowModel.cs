/*
 * Popup model plus the shop item, the purchase-button title and the purchase-confirmed action.
 */
using System;

public class UIPurchaseConfirmWindowModel : UIPopupWindowModel
{
    #region Variables

    public IShopItem CurrentShopItem { get; set; }
    public Action OnConfirmedPurchaseEvent { get; set; }

    public string ConfirmTitle { get; set; }

    #endregion
}
