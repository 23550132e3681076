/*
 * Runs the revive window's countdown and decides what closing means. On show the timer is set to
 * float.MaxValue, so Update stays idle. An AmbulanceCameEvent resets it to 0 and asks the view to
 * drop the buttons. Update then counts toward 6.5 s, reports the whole seconds left through the
 * model, and closes the window at the end. Either revive button sets isRevived, raises
 * UnitReviveEvent, notifies the model and closes. Closing without a revive closes the game field
 * window and opens the result window with the same game session.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class UIReviveDefaultWindowController : IWWindowController
{
    float currentReviveTime;
    /// <summary>
    /// The values reported are (int)6.5 minus the whole seconds elapsed, so 6 - 1 = 5 at one
    /// second, down to 0 at six seconds.
    /// </summary>
    float targetReviveTime = 6.5f;
    int elapsedReviveTime;
    bool isRevived;

    public override IWWindowModel CreateModel()
    {
        UIReviveDefaultWindowModel model = new UIReviveDefaultWindowModel();
        return model;
    }

    public override void ShowWindow(IWUIWindow window)
    {
        base.ShowWindow(window);

        isRevived = false;
        // float.MaxValue makes Update's first guard return, so no countdown runs until the
        // ambulance event resets the timer.
        currentReviveTime = float.MaxValue;
    }

    public override void CloseWindow(IWUIWindow window)
    {
        base.CloseWindow(window);

        // This path is taken on timeout. The session must be assigned before OnShowResultEvent
        // fires, because the result view's handler reads it straight away.
        if (isRevived == false)
        {
            IWUIManager.Instance.GetShowedWindowByName("GameFieldWindow").WindowController.CloseCurrentWindow(1f);

            IWUIWindow resultDefaultWindow = IWUIManager.Instance.ShowWindow("ResultDefaultWindow");

            UIReviveDefaultWindowModel reviveDefaultWindowModel = Model as UIReviveDefaultWindowModel;
            UIResultDefaultWindowModel resultDefaultWindowModel = resultDefaultWindow.WindowController.Model as UIResultDefaultWindowModel;

            resultDefaultWindowModel.CurrentGameSession = reviveDefaultWindowModel.CurrentGameSession;

            if (resultDefaultWindowModel.OnShowResultEvent != null)
            {
                resultDefaultWindowModel.OnShowResultEvent();
            }

            resultDefaultWindow.UpdateWindow();
        }
    }

    public override void UpdateWindow(IWUIWindow window)
    {
        base.UpdateWindow(window);
    }

    public virtual void OnReviveButtonEvent()
    {
        // The flag is set before CloseCurrentWindow, so CloseWindow skips the result-window path.
        isRevived = true;

        // Add to event queue
        EventDispatcher.Instance.Raise(new UnitReviveEvent());

        UIReviveDefaultWindowModel reviveDefaultWindowModel = Model as UIReviveDefaultWindowModel;

        if(reviveDefaultWindowModel.OnUnitReviveEvent != null)
        {
            reviveDefaultWindowModel.OnUnitReviveEvent();
        }

        CloseCurrentWindow(1f);
    }

    public virtual void OnReviveWithAdButtonEvent()
    {
        isRevived = true;

        // Add to event queue
        EventDispatcher.Instance.Raise(new UnitReviveEvent());

        UIReviveDefaultWindowModel reviveDefaultWindowModel = Model as UIReviveDefaultWindowModel;

        if (reviveDefaultWindowModel.OnUnitReviveEvent != null)
        {
            reviveDefaultWindowModel.OnUnitReviveEvent();
        }

        CloseCurrentWindow(1f);
    }

    protected virtual void OnEnable()
    {
        // Add listener for custom event
        EventDispatcher.Instance.AddListener<AmbulanceCameEvent>(OnAmbulanceCameEventHandler, ListnerPriority.Normal);
    }

    protected virtual void OnDisable()
    {
        // Remove listener for custom event
        EventDispatcher.Instance.RemoveListener<AmbulanceCameEvent>(OnAmbulanceCameEventHandler, ListnerPriority.Normal);
    }

    protected virtual void OnAmbulanceCameEventHandler(AmbulanceCameEvent ambulanceCameEvent)
    {
        // Restarts the countdown from zero, which also releases the float.MaxValue guard in
        // Update.
        currentReviveTime = 0f;
        elapsedReviveTime = 0;

        UIReviveDefaultWindowModel reviveDefaultWindowModel = Model as UIReviveDefaultWindowModel;

        if (reviveDefaultWindowModel.OnDropButtonsEvent != null)
        {
            reviveDefaultWindowModel.OnDropButtonsEvent(ambulanceCameEvent.AmbulanceTransform);
        }
    }

	protected virtual void Update()
    {
        if (Model == null)
            return;

        if ((currentReviveTime > targetReviveTime) || (isRevived == true))
            return;

        UIReviveDefaultWindowModel uiReviveDefaultWindowModel = Model as UIReviveDefaultWindowModel;

        // A report fires only when exactly one more whole second has passed since the last report.
        // Example: elapsedReviveTime 0 and currentReviveTime 1.02 give 1 - 0 = 1, which reports 6
        // - 1 = 5.
        int nextElapsedTime = (int)currentReviveTime;

        if (uiReviveDefaultWindowModel.OnReviveCooldownUpdateEvent != null && nextElapsedTime - elapsedReviveTime == 1)
        {
            elapsedReviveTime = nextElapsedTime;
            uiReviveDefaultWindowModel.OnReviveCooldownUpdateEvent((int)targetReviveTime - elapsedReviveTime);
        }

        currentReviveTime += Time.deltaTime;

        // isRevived is still false here, so CloseWindow takes the result-window path.
        if (currentReviveTime > targetReviveTime)
        {
            CloseCurrentWindow(1f);
        }
	}
}
