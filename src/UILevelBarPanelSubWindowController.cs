/*
 * Sub-window controller whose only job is to supply a fresh level bar model.
 */
using UnityEngine;

public class UILevelBarPanelSubWindowController : IWUISubWindowController
{
	protected override IWWindowModel CreateModel ()
	{
		UILevelBarPanelSubWindowModel windowModel = new UILevelBarPanelSubWindowModel ();
		return windowModel;
	}
}
