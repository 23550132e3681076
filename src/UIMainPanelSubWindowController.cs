/*
 * Creates the empty model used by the main panel sub-window.
 */
using UnityEngine;

public class UIMainPanelSubWindowController : IWUISubWindowController
{
    protected override IWWindowModel CreateModel()
    {
        UIMainPanelSubWindowModel model = new UIMainPanelSubWindowModel();
        return model;
    }
}
