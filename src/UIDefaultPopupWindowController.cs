/*
 * Creates the default popup model; showing and updating the window add nothing to the base
 * behaviour.
 */
using UnityEngine;

/// <summary>
/// Класс контроллера UIDefaultPopupWindow.
/// </summary>
public class UIDefaultPopupWindowController : IWWindowController
{
    #region Events

    #endregion

    #region Fields

    #endregion

    #region Properties

    #endregion

    #region Methods

    /// <summary>
    /// Returns a new empty model on each call.
    /// </summary>
    public override IWWindowModel CreateModel()
    {
        var model = new UIDefaultPopupWindowModel();
        return model;
    }

    public override void UpdateWindow(IWUIWindow window)
    {
        base.UpdateWindow(window);

    }

    public override void ShowWindow(IWUIWindow window)
    {
        base.ShowWindow(window);
    }

    #endregion
}
