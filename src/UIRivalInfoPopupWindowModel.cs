/*
 * Bubble popup model that holds the rival currently shown.
 */
using UnityEngine;

public class UIRivalInfoPopupWindowModel : UIBubblePopupWindowModel {

	#region Public Properties
	
	public Rival CurrentRival { get; set; }

	#endregion
}
