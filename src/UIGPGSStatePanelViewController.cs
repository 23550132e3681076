/*
 * Shows either the social logout panel or the login panel, depending on the social manager's
 * authentication state. The login and logout commands redraw the panels after the state changes.
 */
using UnityEngine;

public class UIGPGSStatePanelViewController : MonoBehaviour {

	#region Serialized Properties

	[SerializeField]
	private Transform gpgsLogoutPanel;
	[SerializeField]
	private Transform gpgsLoginPanel;

	#endregion

	#region Implemented UIGPGSStatePanelViewController Methods

	public virtual void UpdateView()
	{
		if (IWService<NSSocialService, NSSocialManager>.Instance.Manager.IsAuthenticated)
		{
			this.gpgsLogoutPanel.gameObject.SetActive(true);
			this.gpgsLoginPanel.gameObject.SetActive(false);
		}
		else
		{
			this.gpgsLogoutPanel.gameObject.SetActive(false);
			this.gpgsLoginPanel.gameObject.SetActive(true);
		}
	}

	#endregion

	#region Commands

	public virtual void LoginSocial()
	{
		// The callback's state argument is ignored, because UpdateView re-reads IsAuthenticated
		// itself.
		IWService<NSSocialService, NSSocialManager>.Instance.Manager.Authenticate(delegate(bool state) {

			UpdateView();

		});
	}

	public virtual void LogoutSocial()
	{
		IWService<NSSocialService, NSSocialManager>.Instance.Manager.Logout();

		UpdateView();
	}

	#endregion
}
