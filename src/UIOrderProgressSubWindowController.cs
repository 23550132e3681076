/*
 * Defines the controller, model and view for an order progress sub-window. The controller creates
 * an empty model, and the view's update calls the base update and casts the model.
 */
using UnityEngine;

public class UIOrderProgressSubWindowController : IWUISubWindowController
{
    protected override IWWindowModel CreateModel()
    {
        UIOrderProgressSubWindowModel model = new UIOrderProgressSubWindowModel();
        return model;
    }
}

public class UIOrderProgressSubWindowModel : IWWindowModel
{
}

public class UIOrderProgressSubWindowView : IWUIWindowView
{
    public override void UpdateView(IWWindowModel model)
    {
        base.UpdateView(model);

        UIOrderProgressSubWindowModel ownerModel = model as UIOrderProgressSubWindowModel;
    }
}
