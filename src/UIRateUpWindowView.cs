/*
 * Rate-up window view; the popup label handling is inherited unchanged from UIPopupWindowView.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIRateUpWindowView : UIPopupWindowView
{
	#region Handlers
	
    public override void UpdateView (IWWindowModel model)
    {
        base.UpdateView (model);
		
        UIRateUpWindowModel tempModel = model as UIRateUpWindowModel;
    }
	
	#endregion
}
