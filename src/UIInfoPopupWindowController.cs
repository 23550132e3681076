/*
 * Popup controller that creates an info popup model. When asked to show a message with a button,
 * it fills that model's texts and confirm and cancel callbacks, then asks the view to redraw.
 */
using System;
using UnityEngine;

public class UIInfoPopupWindowController : UIPopupWindowController
{
	public override IWWindowModel CreateModel ()
	{
		UIInfoPopupWindowModel windowModel = new UIInfoPopupWindowModel ();
		return windowModel;
	}

	public override void UpdateWindow (IWUIWindow window)
	{
		base.UpdateWindow (window);
	}

	public virtual void ShowPopupWithButton (string message, string title, string buttonTitle, Action onConfirmed, Action onCanceled)
	{
		// Model must be the info model that CreateModel built; otherwise the cast gives null.
		UIInfoPopupWindowModel windowModel = Model as UIInfoPopupWindowModel;

		windowModel.Message = message;
		windowModel.Title = title;
		windowModel.ButtonTitle = buttonTitle;
		// The callbacks are only stored on the model; they are not run here.
		windowModel.OnConfirmedEvent = onConfirmed;
		windowModel.OnCanceledEvent = onCanceled;

		WindowView.UpdateView (windowModel);
	}
}
