/*
 * Holds the callback that the revive popup invokes after a revive is granted.
 */
using UnityEngine;

public class UIRevivePopupWindowModel : IWWindowModel
{
	public System.Action OnReviveEvent { get; set; }

}
