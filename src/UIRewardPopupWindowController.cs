/*
 * Extends the info popup with an icon. The sprite is stored in the reward model, and then the base
 * ShowPopup handles the message, title and callbacks.
 */
using UnityEngine;
using System;

public class UIRewardPopupWindowController : UIInfoPopupWindowController
{
	#region Implemented IWWindowController Properties & Methods

	public override IWWindowModel CreateModel()
	{
		UIRewardPopupWindowModel windowModel = new UIRewardPopupWindowModel();

		return windowModel;
	}

	public override void UpdateWindow(IWUIWindow window)
	{
		base.UpdateWindow(window);
	}

	public virtual void ShowPopup(string message, string title, Sprite icon, Action onConfirmed, Action onCanceled)
	{
		UIRewardPopupWindowModel windowModel = Model as UIRewardPopupWindowModel;
		// The icon is set first, so it is already in the model when the base ShowPopup runs.
		windowModel.Icon = icon;

		ShowPopup(message, title, onConfirmed, onCanceled);
	}

	#endregion
}
