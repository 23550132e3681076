/// <summary>
/// Window controller for the session result screen. ShowResult stores the session in the model,
/// raises the model's OnShowResultEvent and closes the game field window with a 1-second argument.
/// The restart and home buttons first close this window and then restart or stop the session
/// through the game controller.
/// </summary>
public class UIResultDefaultWindowController : IWWindowController
{
	public override IWWindowModel CreateModel()
	{
		UIResultDefaultWindowModel model = new UIResultDefaultWindowModel();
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

	public virtual void ShowResult(GameSession gameSession)
	{
		UIResultDefaultWindowModel model = Model as UIResultDefaultWindowModel;
		model.CurrentGameSession = gameSession;
		if (model.OnShowResultEvent != null)
		{
			model.OnShowResultEvent();
		}
		IWUIManager.Instance.GetShowedWindowByName("GameFieldWindow").WindowController.CloseCurrentWindow(1f);
	}

	public virtual void OnRestartGameButtonEvent()
	{
		IWUIManager.Instance.CloseWindow(base.Window);
		IWService<GameControllerService, GameController>.Instance.Manager.RestartSession();
	}

	public virtual void OnHomeButtonEvent()
	{
		IWUIManager.Instance.CloseWindow(base.Window);
		IWService<GameControllerService, GameController>.Instance.Manager.StopSession();
	}

	public virtual void OnCancelOrderButtonEvent()
	{
		IWUIManager.Instance.CloseWindow(base.Window);
		GameSessionController manager = IWService<GameSessionService, GameSessionController>.Instance.Manager;
		// Setting the current streets to the target before going home, and so stopping the
		// session, makes the order's street count read as reached.
		manager.ActiveSession.CurrentOrder.CurrentStreetsAmount = manager.ActiveSession.CurrentOrder.TargetStreetsAmount;
		OnHomeButtonEvent();
	}
}
