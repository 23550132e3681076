/*
 * Shows the local and remote profiles side by side, with the coin amount and last sync date for
 * each.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class UISyncProgressWindowView : UIDefaultPopupWindowView
{
	[SerializeField]
	private TMP_Text localCoinsLabel;

	[SerializeField]
	private TMP_Text remoteCoinsLabel;

	[SerializeField]
	private TMP_Text localSyncDateLabel;

	[SerializeField]
	private TMP_Text remoteSyncDateLabel;

	public override void UpdateView(IWWindowModel model)
	{
		base.UpdateView (model);

		var syncProgressModel = model as UISyncProgressWindowModel;

		// Labels are filled only when both profiles are set; otherwise they keep their previous
		// text, for example when the window opens without backend data.
		if (syncProgressModel.LocalProfile != null && syncProgressModel.RemoteProfile != null)
		{
			localCoinsLabel.text = syncProgressModel.LocalProfile.CurrentCashes[Currency.Coins].Amount.ToString ();
			remoteCoinsLabel.text = syncProgressModel.RemoteProfile.CurrentCashes[Currency.Coins].Amount.ToString ();
			localSyncDateLabel.text = syncProgressModel.LocalProfile.LastSyncDate;
			remoteSyncDateLabel.text = syncProgressModel.RemoteProfile.LastSyncDate;
		}
	}
}
