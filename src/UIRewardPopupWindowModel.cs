/*
 * Info popup model that also carries the reward icon sprite.
 */
using UnityEngine;

public class UIRewardPopupWindowModel : UIInfoPopupWindowModel
{
	#region Properties

	public Sprite Icon { get; set; }

	#endregion


}
