/*
 * Popup data: message, title, both button labels, and the actions run when confirm or cancel is
 * pressed.
 */
using System;

public class UIPopupWindowModel : IWWindowModel
{
    #region Variables

    public string Message { get; set; }
    public string Title { get; set; }
    public string YesLabel { get; set; }
    public string NoLabel { get; set; }

    public Action OnConfirmedEvent { get; set; }
    public Action OnCanceledEvent { get; set; }

    #endregion
}
