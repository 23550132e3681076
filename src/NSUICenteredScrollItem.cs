/*
 * Selecting this item also asks its scroll controller to animate it to the centre.
 */
using UnityEngine;
using UnityEngine.UI;

public class NSUICenteredScrollItem : NSUIScrollItem
{
	public override void SelectItem ()
	{
		base.SelectItem ();
		ScrollViewController.ScrollToItem (this);
	}
}
