/*
 * Updates only through the base view; the cast model is not used further.
 */
using UnityEngine;

public class UIMainPanelSubWindowView : IWUIWindowView
{
    public override void UpdateView(IWWindowModel model)
    {
        base.UpdateView(model);

        UIMainPanelSubWindowModel viewModel = model as UIMainPanelSubWindowModel;
    }
}
