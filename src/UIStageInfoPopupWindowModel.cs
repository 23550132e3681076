/*
 * Adds the order being shown and the callback the view uses to display it.
 */
using UnityEngine;
using System;

public class UIStageInfoPopupWindowModel : UIBubblePopupWindowModel 
{
	#region Public properties

	public Action<Order> OnShowOrderEvent { get; set; }

	public Order CurrentOrder { get; set; }

	#endregion
}
