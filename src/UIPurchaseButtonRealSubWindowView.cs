/*
 * View that hands model updates straight to the base window view and adds no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPurchaseButtonRealSubWindowView : IWUIWindowView
{
    #region Public Handlers

    public override void UpdateView (IWWindowModel model)
    {
        base.UpdateView (model);
		
        UIPurchaseButtonRealSubWindowModel tempModel = model as UIPurchaseButtonRealSubWindowModel;
    }

    #endregion
}
