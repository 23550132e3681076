/*
 * A splash panel that refreshes the Facebook reward view each time it is shown. It fires
 * onCompleteEvent when the Facebook manager reports a login with Success status. The listener is
 * attached in OnEnable and detached in OnDisable, so only an active panel reacts.
 */
using UnityEngine;
using UnityEngine.Events;

public class UILoginSplashViewController : UISplashViewController
{
	[SerializeField]
	private UIFBRewardViewController fbRewardItemViewController;

	[SerializeField]
	public UnityEvent onCompleteEvent;

	public override void Show()
	{
		base.Show ();

		fbRewardItemViewController.UpdateView ();
	}

	public override void Hide()
	{
		base.Hide ();
	}

	protected virtual void OnEnable()
	{
		IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.OnLoginedEvent += OnLoginedEventHandler;
	}

	protected virtual void OnDisable()
	{
		IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.OnLoginedEvent -= OnLoginedEventHandler;
	}

	protected virtual void OnLoginedEventHandler(NSFBResult result)
	{
		if (result.Status == NSFBResultStatus.Success && onCompleteEvent != null)
		{
			onCompleteEvent.Invoke ();
		}
	}
}
