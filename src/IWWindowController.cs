/*
 * Drives one window by creating the model and handing it to the view, then running the view's
 * hooks in order. Init runs once, each show runs the show hook and then an update, and close runs
 * the close hook.
 */
using UnityEngine;

public class IWWindowController : MonoBehaviour
{
    #region Variables

    private IWWindowModel model;

    private IWUIWindow window;

    private IWUIWindowView windowView;

    #endregion

    #region Properties

    public IWWindowModel Model
    {
        get
        {
            return model;
        }
    }

    public IWUIWindow Window
    {
        get
        {
            return window;
        }
    }

    public IWUIWindowView WindowView
    {
        get
        {
            return windowView;
        }
    }

    #endregion

    #region Methods

    // Once per window instance: the model, the view's subscriptions, then InitWindow.
    internal void CreateWindow(IWUIWindow window, IWUIWindowView windowView)
    {
        this.window = window;
        this.windowView = windowView;
        // A subclass overriding CreateModel supplies its own model type, and that model exists
        // before the view first sees it.
        model = CreateModel();
        windowView.OnModelCreated(model);
        InitWindow(window);
    }

    public virtual IWWindowModel CreateModel()
    {
        return new IWWindowModel();
    }

    /// <summary>
    /// An override that skips the base call leaves the view's InitView unrun.
    /// </summary>
    public virtual void InitWindow(IWUIWindow window)
    {
        windowView.InitView(model);
    }

    public virtual void ShowWindow(IWUIWindow window)
    {
        windowView.OnViewShow();
        // Show always ends with an update, so the view is refilled from the model each time the
        // window appears.
        UpdateWindow(window);
    }

    public virtual void UpdateWindow(IWUIWindow window)
    {
        windowView.UpdateView(model);
    }

    /// <summary>
    /// Called by the UI manager as the window leaves the shown list, before the window goes
    /// inactive.
    /// </summary>
    public virtual void CloseWindow(IWUIWindow window)
    {
        windowView.OnViewClose();
    }

    /// <summary>
    /// With a positive delay the manager disables this controller and deactivates the window later;
    /// zero or less deactivates it at once.
    /// </summary>
    public void CloseCurrentWindow(float delay)
    {
        IWUIManager.Instance.CloseWindow(window, delay);
    }

    #endregion
}
