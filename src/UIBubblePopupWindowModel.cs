/*
 * Carries the callback through which the controller asks the view to place the bubble at a marker.
 */
using UnityEngine;
using System;

public class UIBubblePopupWindowModel : IWWindowModel 
{
	#region Public properties

	public Action<Transform> OnShowBubbleEvent { get; set; }

	#endregion
}
