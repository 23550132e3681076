/*
 * Shows a full-screen loading window and starts loading the requested scene once the window has
 * been up for 1.5 seconds. The static helpers are the entry points. They show the window
 * instantly, store the target scene in its model, and raise the model's show or close events,
 * which the view turns into animations. The delay counter is reset on each show and advanced in
 * LateUpdate with unscaled time, so a zero time scale does not hold up the load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UILoadingWindowController : IWWindowController
{
    private float currentDelay;

    public override IWWindowModel CreateModel()
    {
        UILoadingWindowModel model = new UILoadingWindowModel();
        return model;
    }

    public override void UpdateWindow(IWUIWindow window)
    {
        base.UpdateWindow(window);
    }

    protected virtual void LateUpdate()
    {
        // Set every frame so this window's camera renders above cameras with lower depth.
        Window.Layers[0].ViewCamera.depth = 100.0f;

        if(currentDelay < 1.5f)
        {
            currentDelay += Time.unscaledDeltaTime;

            if(currentDelay >= 1.5f)
            {
                UILoadingWindowModel viewModel = Model as UILoadingWindowModel;

                if (!string.IsNullOrEmpty(viewModel.TargetScene))
                {
                    SceneManager.LoadSceneAsync(viewModel.TargetScene);
                    // Clearing the scene after the load starts keeps later frames from loading it
                    // twice; with a null or empty scene, nothing loads.
                    viewModel.TargetScene = null;
                }
            }
        }
    }

    public override void ShowWindow(IWUIWindow window)
    {
        base.ShowWindow(window);

        currentDelay = 0.0f;
    }

    public static void ShowLoadingAndLoadScene(string sceneName, bool isShowAnimation = true)
    {
        UILoadingWindowController loadingWindowController = IWUIManager.Instance.ShowWindowInstantly("LoadingWindow").WindowController as UILoadingWindowController;
        UILoadingWindowModel viewModel = loadingWindowController.Model as UILoadingWindowModel;
        viewModel.TargetScene = sceneName;
        viewModel.OnShowLoadingEvent?.Invoke(isShowAnimation);
    }

    public static void ShowLoading(bool isShowAnimation = true)
    {
        UILoadingWindowController loadingWindowController = IWUIManager.Instance.ShowWindowInstantly("LoadingWindow").WindowController as UILoadingWindowController;
        UILoadingWindowModel viewModel = loadingWindowController.Model as UILoadingWindowModel;
        viewModel.OnShowLoadingEvent?.Invoke(isShowAnimation);
    }

    public static void CloseLoading(bool isShowAnimation = true)
    {
        IWUIWindow window = IWUIManager.Instance.GetShowedWindowByName("LoadingWindow");

        if (window != null)
        {
            window.WindowController.CloseCurrentWindow(0.5f);
            UILoadingWindowModel viewModel = window.WindowController.Model as UILoadingWindowModel;
            viewModel.OnCloseLoadingEvent?.Invoke(isShowAnimation);
        }
    }
}
