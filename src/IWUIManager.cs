using System;
using System.Collections.Generic;
using UnityEngine;

// Owns one instance of each window, made from the prefab Resources/ui/windows/<name>, kept under the
// manager's own object (which outlives scene loads) and reused for every show.
public class IWUIManager : IWBaseMonoBehaviour
{
    #region Constants

    private const string WindowsPath = "ui/windows/";

    // One free camera depth between two windows: the main panel puts itself just above a tab window.
    private const float DepthStep = 2f;

    #endregion

    #region Variables

    private static IWUIManager instance;

    private Dictionary<string, IWUIWindow> windows = new Dictionary<string, IWUIWindow>();

    private List<IWUIWindow> showedWindows = new List<IWUIWindow>();

    // Closed windows still playing their close animation, with the unscaled time they go inactive.
    private Dictionary<IWUIWindow, float> closingWindows = new Dictionary<IWUIWindow, float>();

    private bool isUIInitPending;

    #endregion

    #region Properties

    public static IWUIManager Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject("UIManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<IWUIManager>();
            }
            return instance;
        }
    }

    public List<IWUIWindow> ShowedWindows
    {
        get
        {
            return new List<IWUIWindow>(showedWindows);
        }
    }

    public Action OnUIInited { get; set; }

    public Action<IWUIWindow> OnShowWindowEvent { get; set; }

    public Action<IWUIWindow> OnCloseWindowEvent { get; set; }

    #endregion

    #region Unity Methods

    protected virtual void Update()
    {
        if (isUIInitPending)
        {
            isUIInitPending = false;
            Action onUIInited = OnUIInited;
            OnUIInited = null;
            onUIInited?.Invoke();
        }

        if (closingWindows.Count > 0)
        {
            foreach (IWUIWindow window in new List<IWUIWindow>(closingWindows.Keys))
            {
                if (closingWindows[window] <= Time.unscaledTime)
                {
                    closingWindows.Remove(window);
                    window.gameObject.SetActive(false);
                }
            }
        }
    }

    #endregion

    #region Public Methods

    // Caches the windows not cached yet; OnUIInited is raised in the next frame.
    public void Init(params string[] windowNames)
    {
        foreach (string windowName in windowNames)
        {
            if (!windows.ContainsKey(windowName))
            {
                CreateWindow(windowName);
            }
        }
        isUIInitPending = true;
        Debug.Log("[UI] " + windows.Count + " windows cached");
    }

    public IWUIWindow ShowWindow(string windowName)
    {
        IWUIWindow window;
        if (!windows.TryGetValue(windowName, out window))
        {
            window = CreateWindow(windowName);
            if (window == null)
            {
                return null;
            }
        }

        closingWindows.Remove(window);
        showedWindows.Remove(window);
        window.gameObject.SetActive(true);
        window.WindowController.enabled = true;
        PlaceOnTop(window);
        showedWindows.Add(window);
        Debug.Log("[UI] show " + windowName);

        window.WindowController.ShowWindow(window);
        OnShowWindowEvent?.Invoke(window);
        return window;
    }

    public IWUIWindow ShowWindowInstantly(string windowName)
    {
        return ShowWindow(windowName);
    }

    public void CloseWindow(IWUIWindow window)
    {
        CloseWindow(window, 0f);
    }

    public void CloseWindow(string windowName)
    {
        IWUIWindow window = GetShowedWindowByName(windowName);
        if (window != null)
        {
            CloseWindow(window, 0f);
        }
    }

    public IWUIWindow GetShowedWindowByName(string windowName)
    {
        foreach (IWUIWindow window in showedWindows)
        {
            if (window.WindowName == windowName)
            {
                return window;
            }
        }
        return null;
    }

    public IWUIWindow GetTopWindow()
    {
        return showedWindows.Count > 0 ? showedWindows[showedWindows.Count - 1] : null;
    }

    #endregion

    #region Inner Methods

    // The window leaves ShowedWindows at once and goes inactive after the delay.
    internal void CloseWindow(IWUIWindow window, float delay)
    {
        if (!showedWindows.Remove(window))
        {
            return;
        }
        Debug.Log("[UI] close " + window.WindowName);

        window.WindowController.CloseWindow(window);
        OnCloseWindowEvent?.Invoke(window);

        if (delay > 0f)
        {
            // Only the view plays on until the window goes inactive: the controller stops at once.
            window.WindowController.enabled = false;
            closingWindows[window] = Time.unscaledTime + delay;
        }
        else
        {
            window.gameObject.SetActive(false);
        }
    }

    // Made active so that its objects wake up (sub-window linkers fill themselves) before the
    // window's model and view are set up, then kept inactive until shown.
    private IWUIWindow CreateWindow(string windowName)
    {
        IWUIWindow prefab = IWSingletonScriptable<IWResourcesManager>.Instance.Load<IWUIWindow>(WindowsPath + windowName);
        if (prefab == null)
        {
            Debug.Log("[UI] Error: no window prefab " + WindowsPath + windowName);
            return null;
        }

        IWUIWindow window = Instantiate(prefab, CachedTransform);
        window.name = windowName;
        window.gameObject.SetActive(true);
        window.CreateWindow(windowName);
        window.gameObject.SetActive(false);
        windows[windowName] = window;
        return window;
    }

    // In front of the current top window: WindowStep nearer along z, and above it in camera depth.
    private void PlaceOnTop(IWUIWindow window)
    {
        IWUIWindow topWindow = GetTopWindow();
        float z = 0f;
        float depth = 0f;
        if (topWindow != null)
        {
            z = topWindow.CachedTransform.localPosition.z - IWUISettings.Instance.WindowStep;
            depth = topWindow.Layers[topWindow.Layers.Count - 1].ViewCamera.depth + DepthStep;
        }

        Vector3 position = window.CachedTransform.localPosition;
        window.CachedTransform.localPosition = new Vector3(position.x, position.y, z);
        for (int i = 0; i < window.Layers.Count; i++)
        {
            window.Layers[i].ViewCamera.depth = depth + i;
        }
    }

    #endregion
}
