public class UIMainPanelController : IWWindowController
{
    #region Methods

    // The main panel's tab windows are shown one at a time.
    public override void ShowWindow(IWUIWindow window)
    {
        base.ShowWindow(window);

        foreach (IWUIWindow showedWindow in IWUIManager.Instance.ShowedWindows)
        {
            if (showedWindow != window && showedWindow.WindowController is UIMainPanelController)
            {
                showedWindow.WindowController.CloseCurrentWindow(0.5f);
            }
        }
    }

    #endregion
}
