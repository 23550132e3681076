/*
 * Defines the controller, model and view for a mission panel sub-window. The controller creates an
 * empty model, and the view's update only calls the base update and casts the model.
 */
using UnityEngine;

public class UIMissionPanelSubWindowController : IWUISubWindowController
{
    protected override IWWindowModel CreateModel()
    {
        UIMissionPanelSubWindowModel model = new UIMissionPanelSubWindowModel();
        return model;
    }
}

public class UIMissionPanelSubWindowModel : IWWindowModel
{
}

public class UIMissionPanelSubWindowView : IWUIWindowView
{
    public override void UpdateView(IWWindowModel model)
    {
        base.UpdateView(model);

        UIMissionPanelSubWindowModel missionPanelModel = model as UIMissionPanelSubWindowModel;
    }
}
