/*
 * Controls the spinner window and an optional timeout. ShowSpinner opens the window by name and
 * starts the timer. Update advances the timer by frame time and hides the window when the timeout
 * is reached; a timeout of zero or less turns off the automatic hide. Hide clears the timeout and
 * closes the current window, and HideSpinner does nothing when no spinner is shown.
 */
using UnityEngine;

public class UISpinnerWindowController : IWWindowController
{
    private float currentTime = 0f;

    private float targetTimeout = -1f;

    public override IWWindowModel CreateModel()
    {
        var uiSpinnerWindowModel = new UISpinnerWindowModel();
        return uiSpinnerWindowModel;
    }

    public override void UpdateWindow(IWUIWindow window)
    {
        base.UpdateWindow(window);
    }

    public virtual void Show(float timeOut = -1f)
    {
		currentTime = 0f;
        targetTimeout = timeOut;
	}

    public virtual void Hide()
    {
        targetTimeout = -1f;
        CloseCurrentWindow(0.5f);
    }

    public static void ShowSpinner(float timeOut = -1f)
    {
        var spinnerWindowController = IWUIManager.Instance.ShowWindow("SpinnerWindow").WindowController as UISpinnerWindowController;
        spinnerWindowController.Show(timeOut);
    }

    public static void HideSpinner()
    {
        var showedWindow = IWUIManager.Instance.GetShowedWindowByName("SpinnerWindow");
        if (showedWindow != null)
        {
            var spinnerWindowController = showedWindow.WindowController as UISpinnerWindowController;
            spinnerWindowController.Hide();
        }
    }

    public virtual void Update()
    {
        // For example, after Show(2), about 2 seconds of deltaTime trip the check once, and Hide
        // sets targetTimeout to -1 so later frames skip this block.
        if (targetTimeout > 0 && currentTime < targetTimeout)
        {
            currentTime += Time.deltaTime;
            if (currentTime >= targetTimeout)
            {
				Hide();
            }
        }
    }

    protected virtual void LateUpdate()
    {
        // Sets the first layer's camera depth to 90 every frame, after the Update calls.
        Window.Layers[0].ViewCamera.depth = 90;
    }
}
