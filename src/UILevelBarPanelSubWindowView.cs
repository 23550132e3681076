/*
 * Level bar view that runs only the base redraw; the cast model is never read.
 */
using UnityEngine;
using TMPro;

public class UILevelBarPanelSubWindowView : IWUIWindowView
{
	public override void UpdateView (IWWindowModel model)
	{
		base.UpdateView (model);

		UILevelBarPanelSubWindowModel windowModel = model as UILevelBarPanelSubWindowModel;
	}
}
