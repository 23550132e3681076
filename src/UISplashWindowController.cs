/*
 * Runs the splash sequence on a timer and decides what follows it. ShowWindow resets state and
 * calls NextSplash, which asks the view through the model's OnNextSplashEvent to show the next
 * panel; Update calls NextSplash again each time timeDelay elapses. Finishing needs two signals,
 * the view reporting no panels left and a Finish call, both tracked by isReadyToFinish, and
 * whichever arrives second runs FinishEvent. InitilizationEvent messages are forwarded to the view
 * through the model.
 */
using UnityEngine;

public class UISplashWindowController : IWWindowController 
{
	#region Inspector variables

	#endregion

	#region Private fields

	private float currentTime;

	private bool isReadyToFinish = false;

	private float timeDelay = 3.0f;

	#endregion

	#region Public members

	public override IWWindowModel CreateModel()
	{
		var windowModel = new UISplashWindowModel();

		return windowModel;
	}

	public override void UpdateWindow(IWUIWindow window)
	{
		base.UpdateWindow(window);
	}

	public override void ShowWindow(IWUIWindow window)
	{
		base.ShowWindow (window);

		currentTime = 0.0f;
		isReadyToFinish = false;

		NextSplash ();
	}

	protected virtual void OnEnable()
	{
		EventDispatcher.Instance.AddListener<InitilizationEvent>(OnInitilizationEventHandler);
	}

	protected virtual void OnDisable()
	{
		EventDispatcher.Instance.RemoveListener<InitilizationEvent>(OnInitilizationEventHandler);
	}

	private void OnInitilizationEventHandler(InitilizationEvent initilizationEvent)
	{
		var splashModel = Model as UISplashWindowModel;

		if (splashModel != null && splashModel.OnLoadingStateUpdateEvent != null)
		{
			splashModel.OnLoadingStateUpdateEvent.Invoke (initilizationEvent);
		}
	}

	protected virtual void LateUpdate()
	{
		float z = IWUIManager.Instance.GetTopWindow().CachedTransform.localPosition.z;
		this.Window.CachedTransform.localPosition = new Vector3(this.Window.CachedTransform.localPosition.x, this.Window.CachedTransform.localPosition.y, z - IWUISettings.Instance.WindowStep);

		this.Window.Layers[0].ViewCamera.depth = 100;
	}

	/// <summary>
	/// If the last splash has already passed and set the flag, this runs FinishEvent at once;
	/// otherwise it only sets the flag, so that reaching the last splash finishes the sequence.
	/// </summary>
	public virtual void Finish()
	{
		if (isReadyToFinish)
		{
			FinishEvent ();
		}
		else
		{
			isReadyToFinish = true;
		}
	}

	private void FinishEvent()
	{
		var splashModel = Model as UISplashWindowModel;

		// Login is offered only when the Facebook manager reports no logged-in user.
		var isLoginShow = !IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.IsLogined;
		if (splashModel.OnFinishSplashEvent != null)
		{
			splashModel.OnFinishSplashEvent.Invoke (isLoginShow);
		}

		PlayButtonEvent ();
	}

	public virtual void NextSplash()
	{
		var splashModel = Model as UISplashWindowModel;
		if (splashModel.OnNextSplashEvent != null)
		{
			// Invoke returns the view's answer, and true means no panels remain. With two panels,
			// the first call and the one 3 s later show them and return false, each resetting
			// currentTime; the third call returns true.
			var isLast = splashModel.OnNextSplashEvent.Invoke ();
			if (isLast)
			{
				if (isReadyToFinish)
				{
					FinishEvent ();
				}
				// currentTime is left at or above timeDelay on this path, so Update stops calling
				// NextSplash once the panels run out.
				isReadyToFinish = true;
			}
			else
			{
				currentTime = 0.0f;
			}
		}
	}

	protected virtual void Update()
	{
		if (currentTime < timeDelay)
		{
			currentTime += Time.deltaTime;

			if (currentTime >= timeDelay)
			{
				NextSplash ();
			}
		}
	}

	#endregion

	#region Inner members

	#endregion

	#region Actions and evetns

	public virtual void PlayButtonEvent()
	{
		CloseCurrentWindow (0.5f);

		// Players who completed the FirstLaunch tutorial go to the city and main panel; everyone
		// else gets that tutorial created and launched instead.
		if (IWService<TutorialService, TutorialManager>.Instance.Manager.IsTutorialComplete("FirstLaunch"))
		{
			var cityWindow = IWUIManager.Instance.ShowWindow (UIWindowType.CityWindow);
			var mainPanelWindow = IWUIManager.Instance.ShowWindow (UIWindowType.MainPanelWindow);
		}
		else if (!IWService<TutorialService, TutorialManager>.Instance.Manager.IsTutorialComplete("FirstLaunch"))
		{
			var firstLaunchTutorial = IWService<TutorialService, TutorialManager>.Instance.Manager.CreateTutorial("FirstLaunch");
			firstLaunchTutorial.LaunchTutorial ("FirstLaunch");
		}
	}

	#endregion
}
