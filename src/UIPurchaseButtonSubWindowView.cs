/*
 * View that hands model updates straight to the base window view and adds no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPurchaseButtonSubWindowView : IWUIWindowView
{
    #region Public Handlers

    public override void UpdateView (IWWindowModel model)
    {
        base.UpdateView (model);
		
        UIPurchaseButtonSubWindowModel tempModel = model as UIPurchaseButtonSubWindowModel;
    }

    #endregion
}
