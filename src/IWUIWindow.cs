/*
 * A window's root component. It keeps the window's name, its controller and its camera layers, and
 * forwards creation and updates to the controller.
 */
using System.Collections.Generic;
using UnityEngine;

public class IWUIWindow : IWBaseMonoBehaviour
{
    #region Variables

    /// <summary>
    /// Ordered from bottom to top: the UI manager gives layer i the base depth plus i, and stacks
    /// the next window above the last layer's depth.
    /// </summary>
    [SerializeField]
    private List<IWUILayer> layers = new List<IWUILayer>();

    private string windowName;

    private IWWindowController windowController;

    #endregion

    #region Properties

    public string WindowName
    {
        get
        {
            return windowName;
        }
    }

    public IWWindowController WindowController
    {
        get
        {
            return windowController;
        }
    }

    public List<IWUILayer> Layers
    {
        get
        {
            return layers;
        }
    }

    #endregion

    #region Methods

    // The window's controller and view are components of its root object.
    internal void CreateWindow(string targetWindowName)
    {
        // Set before the controller's CreateWindow, so InitWindow overrides already see the name.
        windowName = targetWindowName;
        // The controller is fetched only here, so UpdateWindow needs CreateWindow to have run
        // first.
        windowController = GetComponent<IWWindowController>();
        windowController.CreateWindow(this, GetComponent<IWUIWindowView>());
    }

    /// <summary>
    /// Refreshes the view from the model through the controller without running the show hook
    /// again.
    /// </summary>
    public void UpdateWindow()
    {
        windowController.UpdateWindow(this);
    }

    #endregion
}
