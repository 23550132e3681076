/*
 * Creates the coins panel sub-window model; the controller adds no behaviour of its own.
 */
using UnityEngine;

public class UICoinsPanelSubWindowController : IWUISubWindowController
{
    #region Methods

    protected override IWWindowModel CreateModel()
    {
        var model = new UICoinsPanelSubWindowModel();
        return model;
    }

    #endregion
}
