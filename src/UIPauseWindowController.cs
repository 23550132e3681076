/*
 * Controls the pause window. When the window is shown, the active missions are copied into the
 * model and the window is refreshed so the view can list them. The home and restart buttons each
 * open a confirmation popup. Confirming resets the time scale to 1 and then either cancels and
 * stops the session, or restarts it. Declining does nothing.
 */
using UnityEngine;

public class UIPauseWindowController : IWWindowController
{
    public override IWWindowModel CreateModel()
    {
        UIPauseWindowModel model = new UIPauseWindowModel();
        return model;
    }

    public override void UpdateWindow(IWUIWindow window)
    {
        base.UpdateWindow(window);
    }

    public virtual void CloseButtonEventHandler()
    {
        // Passes 1 to CloseCurrentWindow, where the other window controllers pass 0.2.
        CloseCurrentWindow(1f);
    }
    
    public override void ShowWindow(IWUIWindow window)
    {
        base.ShowWindow(window);

        UIPauseWindowModel pauseModel = Model as UIPauseWindowModel;
        // The window refreshes after the missions are assigned, so the view draws the current
        // list.
        pauseModel.CurrentMissions = IWService<MissionsService, IMissionsManager>.Instance.Manager.ActiveMissions;
        UpdateWindow(Window);
    }

    public override void CloseWindow(IWUIWindow window)
    {
        base.CloseWindow(window);
    }

    public virtual void OnHomeButtonEvent()
    {
        UIPopupWindowController popupWindowController = IWUIManager.Instance.ShowWindow("PopupWindow").WindowController as UIPopupWindowController;

        string title = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.cancel.order", "no text");
        string message = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("message.cancel.order", "no text");

        // This ShowPopup overload takes the message, the title and the confirm and cancel
        // callbacks, with no button captions.
        popupWindowController.ShowPopup(message, title, () =>
        {
            // The time scale goes back to 1 before leaving, so the game does not keep running at
            // whatever scale was set while paused.
            Time.timeScale = 1f;

            GameSessionController gameSessionController = IWService<GameSessionService, GameSessionController>.Instance.Manager;
            // The order is: cancel the active session, close this window, then stop the session
            // through the game controller.
            gameSessionController.ActiveSession.CancelSession();
            IWUIManager.Instance.CloseWindow(Window);
            IWService<GameControllerService, GameController>.Instance.Manager.StopSession();
        },
        () =>
        {
            return;
        }
        );
    }

    public virtual void OnRestartButtonEvent()
    {
        UIPopupWindowController popupWindowController = IWUIManager.Instance.ShowWindow("PopupWindow").WindowController as UIPopupWindowController;

        string title = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.restart.order", "no text");
        string message = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("message.restart.order", "no text");

        popupWindowController.ShowPopup(message, title, () =>
        {
            Time.timeScale = 1f;

            // The pause window closes before the restart request is issued.
            IWUIManager.Instance.CloseWindow(Window);
            IWService<GameControllerService, GameController>.Instance.Manager.RestartSession();
        },
        () =>
        {
            return;
        }
        );
    }
}
