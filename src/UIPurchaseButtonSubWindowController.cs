/*
 * Sub-window controller whose only job is to supply a new, empty UIPurchaseButtonSubWindowModel.
 */
using UnityEngine;

public class UIPurchaseButtonSubWindowController : IWUISubWindowController
{
	#region Handlers
	
    protected override IWWindowModel CreateModel() 
    { 
        UIPurchaseButtonSubWindowModel tempModel = new UIPurchaseButtonSubWindowModel();

        return tempModel;
    }
	
    #endregion
}
