/*
 * Defines the controller, model and view for a pizza panel sub-window. The controller creates an
 * empty model, and the view's update calls the base update and casts the model.
 */
using UnityEngine;

public class UIPizzaPanelSubWindowController : IWUISubWindowController
{
    protected override IWWindowModel CreateModel()
    {
        UIPizzaPanelSubWindowModel model = new UIPizzaPanelSubWindowModel();
        return model;
    }
}

public class UIPizzaPanelSubWindowModel : IWWindowModel
{
}

public class UIPizzaPanelSubWindowView : IWUIWindowView
{
    public override void UpdateView(IWWindowModel model)
    {
        base.UpdateView(model);

        UIPizzaPanelSubWindowModel ownerModel = model as UIPizzaPanelSubWindowModel;
    }
}
