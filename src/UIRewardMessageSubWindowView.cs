/*
 * Updates the reward message subwindow through the base window view's update.
 */
using UnityEngine;

public class UIRewardMessageSubWindowView : IWUIWindowView {

	#region Implemented IWUIWindowView Methods

	public override void UpdateView (IWWindowModel model)
	{
		base.UpdateView (model);

		UIRewardMessageSubWindowModel windowModel = model as UIRewardMessageSubWindowModel;
	}

	#endregion
}
