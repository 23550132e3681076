/*
 * Coins panel view; UpdateView only calls the base update and casts the model.
 */
using UnityEngine;

public class UICoinsPanelSubWindowView : IWUIWindowView
{
    #region Methods

    public override void UpdateView(IWWindowModel model)
    {
        base.UpdateView(model);

        var windowModel = model as UICoinsPanelSubWindowModel;
    }

    #endregion
}
