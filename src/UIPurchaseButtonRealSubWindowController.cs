/*
 * Sub-window controller whose only job is to supply a new, empty
 * UIPurchaseButtonRealSubWindowModel.
 */
using UnityEngine;

public class UIPurchaseButtonRealSubWindowController : IWUISubWindowController
{
	#region Handlers
	
    protected override IWWindowModel CreateModel() 
    { 
        UIPurchaseButtonRealSubWindowModel tempModel = new UIPurchaseButtonRealSubWindowModel();

        return tempModel;
    }
	
    #endregion
}
