/*
 * Defines the controller, model and view for a custom order progress sub-window. The controller
 * creates an empty model, and the view's update calls the base update and casts the model.
 */
using UnityEngine;

public class UIOrderCustomProgressSubWindowSubWindowController : IWUISubWindowController
{
    protected override IWWindowModel CreateModel()
    {
        UIOrderCustomProgressSubWindowSubWindowModel model = new UIOrderCustomProgressSubWindowSubWindowModel();
        return model;
    }
}

public class UIOrderCustomProgressSubWindowSubWindowModel : IWWindowModel
{
}

public class UIOrderCustomProgressSubWindowSubWindowView : IWUIWindowView
{
    public override void UpdateView(IWWindowModel model)
    {
        base.UpdateView(model);

        UIOrderCustomProgressSubWindowSubWindowModel ownerModel = model as UIOrderCustomProgressSubWindowSubWindowModel;
    }
}
