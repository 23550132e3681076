/*
 * Switches the Facebook panel between a logged-in state and a logged-out state, based on the
 * Facebook manager. When logged in, it shows the cached user name and avatar, and asks for the
 * avatar to be loaded if none is cached yet. When logged out, it shows the login panel and
 * refreshes the reward view. OnEnable subscribes to the manager's login, user-info and avatar
 * events, and OnDisable removes the same handlers. Those handlers then update the panel as results
 * arrive.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class UIFBStatePanelViewController : MonoBehaviour
{
	#region Serialized Properties

	[SerializeField]
	private RawImage fbUserAvatar;
	[SerializeField]
	private TMP_Text fbLoginedUsername;

	[SerializeField]
	private Transform fbLogoutPanel;
	[SerializeField]
	private Transform fbLoginPanel;

	[SerializeField]
	private UIFBRewardViewController fbRewardViewController;

	#endregion

	#region Implemented UIFBStatePanelViewController Methods

	public virtual void UpdateView()
	{
		// Everything below depends on IsLogined, so calling this again after any state change
		// redraws the whole panel consistently.
		if (IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.IsLogined)
		{
			this.fbLogoutPanel.gameObject.SetActive(true);
			this.fbLoginPanel.gameObject.SetActive(false);

			if (IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.CachedUserInfo == null)
			{
				this.fbLoginedUsername.gameObject.SetActive(false);
			}
			else
			{
				this.fbLoginedUsername.gameObject.SetActive(true);
				this.fbLoginedUsername.text = IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.CachedUserInfo.Name;
			}

			// With no cached avatar the image stays hidden, and a load is requested. The empty
			// callback ignores the result, and OnUserAvatarLoadedEventHandler fills the image when
			// a successful avatar event arrives.
			if (IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.CachedUserAvatar == null)
			{
				this.fbUserAvatar.gameObject.SetActive(false);
				IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.LoadUserAvatar(delegate(NSFBResult _)
				{

				});
			}
			else
			{
				this.fbUserAvatar.gameObject.SetActive(true);
				this.fbUserAvatar.texture = IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.CachedUserAvatar;
			}
		}
		else
		{
			this.fbLogoutPanel.gameObject.SetActive(false);
			this.fbLoginPanel.gameObject.SetActive(true);

			// The reward view is refreshed only in the logged-out branch.
			this.fbRewardViewController.UpdateView();
		}
	}

	#endregion

	#region Implemented MonoBehaviour Lifecycle Methods

	protected virtual void OnEnable()
	{
		// Each subscription here is paired with a removal in OnDisable, so a disabled panel stops
		// reacting to manager events.
		IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.OnLoginedEvent += OnLoginedEventHandler;
		IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.OnUserInfoLoadedEvent += OnUserInfoLoadedEventHandler;
		IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.OnUserAvatarLoadedEvent += OnUserAvatarLoadedEventHandler;
	}

	protected virtual void OnDisable()
	{
		IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.OnLoginedEvent -= OnLoginedEventHandler;
		IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.OnUserInfoLoadedEvent -= OnUserInfoLoadedEventHandler;
		IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.OnUserAvatarLoadedEvent -= OnUserAvatarLoadedEventHandler;
	}

	#endregion

	#region Private members

	/// <summary>
	/// A non-success result leaves the avatar as it was, which may still be hidden from UpdateView.
	/// </summary>
	protected virtual void OnUserAvatarLoadedEventHandler(Texture2D userAvatar, NSFBResult result)
	{
		if (result.Status == NSFBResultStatus.Success)
		{
			this.fbUserAvatar.gameObject.SetActive(true);
			this.fbUserAvatar.texture = userAvatar;
		}
	}

	protected virtual void OnUserInfoLoadedEventHandler(NSFBUser userInfo, NSFBResult result)
	{
		if (result.Status == NSFBResultStatus.Success)
		{
			this.fbLoginedUsername.gameObject.SetActive(true);
			this.fbLoginedUsername.text = userInfo.Name;
		}
	}

	/// <summary>
	/// The login result is not inspected, because UpdateView reads IsLogined directly.
	/// </summary>
	protected virtual void OnLoginedEventHandler(NSFBResult result)
	{
		UpdateView();
	}

	#endregion

	#region Commands

	/// <summary>
	/// Logout runs before UpdateView so that the redraw sees the logged-out state. The analytics
	/// event is logged afterwards.
	/// </summary>
	public virtual void FBLogoutButtonEvent()
	{
		IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.Logout();

		UpdateView();

		IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Social:FB:Logout");
	}

	#endregion
}
