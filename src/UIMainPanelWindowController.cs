/*
 * Drives the main tab bar that sits over the panel windows. Tabs 0 to 2 open the heroes
 * department, shop and missions windows, and tab 3 or any unknown index closes every open panel
 * window. Selecting a tab that is already open falls back to tab 3, so tabs toggle. When any panel
 * window is shown, the bar moves to that window's position, sets its camera one step above it and
 * highlights the matching tab. When no panel is left after a close, it highlights tab 3. Once
 * shown, Update checks profile rewards and backend sync conflicts about once a second.
 */
using UnityEngine;

public class UIMainPanelWindowController : IWWindowController
{
    private bool isInited;
    private float currentRewardCheckTime;
    private float rewardCheckDelay = 1.0f;
    private float currentDelayedWindowCheckTime;

    public override IWWindowModel CreateModel()
    {
        UIMainPanelWindowModel model = new UIMainPanelWindowModel();
        return model;
    }

    public override void UpdateWindow(IWUIWindow window)
    {
        base.UpdateWindow(window);
    }

    public override void ShowWindow(IWUIWindow window)
    {
        base.ShowWindow(window);

        // Update does no timed checks until the window has been shown once.
        isInited = true;

        // Closes any other panel window already open, then selects tab 3 both here and in the view
        // through the model event.
        foreach (IWUIWindow showedWindow in IWUIManager.Instance.ShowedWindows)
        {
            if (showedWindow.WindowController is UIMainPanelController && showedWindow != window)
            {
                UIMainPanelController controller = showedWindow.WindowController as UIMainPanelController;
                controller.CloseCurrentWindow(0.5f);
            }
        }

        OnTabSelection(3);

        UIMainPanelWindowModel viewModel = Model as UIMainPanelWindowModel;
        viewModel.OnTabSelectEvent?.Invoke(3);
    }

    protected virtual void OnEnable()
    {
        IWUIManager.Instance.OnShowWindowEvent += OnShowWindowEventHandler;
        IWUIManager.Instance.OnCloseWindowEvent += OnCloseWindowEventHandler;
    }

    protected virtual void OnDisable()
    {
        IWUIManager.Instance.OnShowWindowEvent -= OnShowWindowEventHandler;
        IWUIManager.Instance.OnCloseWindowEvent -= OnCloseWindowEventHandler;
    }

    protected virtual void OnShowWindowEventHandler(IWUIWindow window)
    {
        if (window.WindowController is UIMainPanelController)
        {
            UIMainPanelWindowModel viewModel = Model as UIMainPanelWindowModel;
            // One above the panel's camera depth, so a panel at depth 10 puts the bar at 11, drawn
            // over the panel it controls.
            Window.Layers[0].ViewCamera.depth = window.Layers[0].ViewCamera.depth + 1.0f;
            Window.CachedTransform.localPosition = window.CachedTransform.localPosition;

            viewModel.OnTabSelectEvent?.Invoke(GetTabIndexByWindowName(window.WindowName));
        }
    }

    private int GetTabIndexByWindowName(string windowName)
    {
        switch (windowName)
        {
            case "HeroesDepartmentWindow":
                return 0;

            case "ShopWindow":
                return 1;

            case "MissionsWindow":
                return 2;
        }

        // Any other window name maps to tab 3.
        return 3;
    }

    protected virtual void OnCloseWindowEventHandler(IWUIWindow window)
    {
        if (window.WindowController is UIMainPanelController)
        {
            bool hasOtherPanel = false;

            // If any panel window is still in the shown list, the highlighted tab is left alone;
            // otherwise tab 3 is highlighted.
            foreach (IWUIWindow showedWindow in IWUIManager.Instance.ShowedWindows)
            {
                if (showedWindow.WindowController is UIMainPanelController)
                {
                    hasOtherPanel = true;
                }
            }

            if(!hasOtherPanel)
            {
                UIMainPanelWindowModel viewModel = Model as UIMainPanelWindowModel;
                viewModel.OnTabSelectEvent?.Invoke(3);
            }
        }
    }

    public virtual void OnTabSelection(int index)
    {
        string selectedWindowName = string.Empty;

        switch (index)
        {
            case 0:
                selectedWindowName = "HeroesDepartmentWindow";
                break;

            case 1:
                selectedWindowName = "ShopWindow";
                break;

            case 2:
                selectedWindowName = "MissionsWindow";
                break;
        }

        if(!string.IsNullOrEmpty(selectedWindowName))
        {
            // Opens the window only when it is not already showing; otherwise the press falls back
            // to tab 3, which closes all panels.
            if (IWUIManager.Instance.GetShowedWindowByName(selectedWindowName) == null)
            {
                IWUIWindow window = IWUIManager.Instance.ShowWindow(selectedWindowName);
                Window.Layers[0].ViewCamera.depth = window.Layers[0].ViewCamera.depth + 1.0f;
                Window.CachedTransform.localPosition = window.CachedTransform.localPosition;
            }
            else
            {
                OnTabSelection(3);

                UIMainPanelWindowModel viewModel = Model as UIMainPanelWindowModel;
                viewModel.OnTabSelectEvent?.Invoke(3);
            }
        }
        else
        {
            foreach (IWUIWindow showedWindow in IWUIManager.Instance.ShowedWindows)
            {
                if (showedWindow.WindowController is UIMainPanelController)
                {
                    UIMainPanelController controller = showedWindow.WindowController as UIMainPanelController;
                    controller.CloseCurrentWindow(0.5f);
                }
            }
        }
    }

    protected virtual void Update()
    {
        if(isInited)
        {
            // Profile rewards are checked once per second of unscaled time, and the counter resets
            // to zero after each check.
            if (currentRewardCheckTime < rewardCheckDelay)
            {
                currentRewardCheckTime += Time.unscaledDeltaTime;

                if (currentRewardCheckTime >= rewardCheckDelay)
                {
                    currentRewardCheckTime = 0.0f;
                    ProfileService.Current.CheckRewards();
                }
            }

            if (currentDelayedWindowCheckTime < 1.0f)
            {
                // The sync check counts scaled time, so it pauses while the time scale is zero,
                // unlike the reward check above.
                currentDelayedWindowCheckTime += Time.deltaTime;

                if(currentDelayedWindowCheckTime >= 1.0f)
                {
                    currentDelayedWindowCheckTime = 0.0f;
                    CheckSync();
                }
            }
        }
    }

    protected virtual void CheckSync()
    {
        // Opens the sync progress window while the backend reports an unresolved conflict, unless
        // that window is already showing.
        if(!IWService<NSBackendService, NSBackendManager>.Instance.Manager.IsConflictResolved && IWUIManager.Instance.GetShowedWindowByName("SyncProgressWindow") == null)
        {
            IWUIManager.Instance.ShowWindow("SyncProgressWindow");
        }
    }
}
