/*
 * Popup view that runs the base redraw, then copies the model's button caption onto the button
 * label if one is assigned.
 */
using UnityEngine;
using TMPro;

public class UIInfoPopupWindowView : UIPopupWindowView
{

	[SerializeField]
	private TMP_Text buttonLabel;

	public override void UpdateView (IWWindowModel model)
	{
		base.UpdateView (model);

		UIInfoPopupWindowModel windowModel = model as UIInfoPopupWindowModel;

		if (buttonLabel != null) {
			buttonLabel.text = windowModel.ButtonTitle;
		}
	}
}
