/*
 * Drives a yes/no popup. ShowPopup writes the text, button labels and two callbacks into the
 * UIPopupWindowModel and pushes the model to the view; the button handlers close the window and
 * run the matching callback. The model must already exist and be a UIPopupWindowModel or a
 * subclass, because each method casts this.Model with as, which yields null for any other type.
 */
using System;
using UnityEngine;

public class UIPopupWindowController : IWWindowController
{
	#region Handlers

    /// <summary>
    /// Seconds passed to CloseCurrentWindow by both button handlers; subclasses can override it to
    /// change the close delay.
    /// </summary>
    protected virtual float GetCloseTimeDelay ()
    {
        return 0.2f;
    }
	
	#endregion
	#region Public Handlers

    public override IWWindowModel CreateModel ()
    {
        UIPopupWindowModel tempModel = new UIPopupWindowModel();
		
        return tempModel;
    }

    public override void UpdateWindow (IWUIWindow window)
    {
        base.UpdateWindow(window);
    }
    
    public virtual void OnConfirmedButtonEvent()
    {
        // Close is requested first, then the confirm callback runs if one was set; with a null
        // callback the window just closes.
        CloseCurrentWindow (GetCloseTimeDelay ());
		
        UIPopupWindowModel tempModel = this.Model as UIPopupWindowModel;
		
        if (tempModel.OnConfirmedEvent != null)
        {
            tempModel.OnConfirmedEvent();
        }
    }
	
    public virtual void OnCanceledButtonEvent()
    {
        CloseCurrentWindow (GetCloseTimeDelay ());
		
        UIPopupWindowModel tempModel = this.Model as UIPopupWindowModel;
		
        if (tempModel.OnCanceledEvent != null)
        {
            tempModel.OnCanceledEvent();
        }
    }
	
    public virtual void ShowPopup (string message, string title, Action onConfirmed, Action onCanceled)
    {
        UIPopupWindowModel tempModel = this.Model as UIPopupWindowModel; 
		
        tempModel.Message = message;
        tempModel.Title = title;
		
        // Button labels come from the localization keys title.yes and title.no, falling back to
        // the text no text; the other overload takes labels from the caller instead.
        tempModel.YesLabel = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.yes", "no text");
        tempModel.NoLabel = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.no", "no text");
		
        tempModel.OnConfirmedEvent = onConfirmed;
        tempModel.OnCanceledEvent = onCanceled;
		
        // Both overloads end here, so the view sees the model only after every field has been set.
        this.WindowView.UpdateView (tempModel);
    }
	
    public virtual void ShowPopup (string message, string title, string yesLabel, string noLabel, Action onConfirmed, Action onCanceled)
    {
        UIPopupWindowModel tempModel = this.Model as UIPopupWindowModel; 
		
        tempModel.Message = message;
        tempModel.Title = title;
		
        tempModel.YesLabel = yesLabel;
        tempModel.NoLabel = noLabel;
		
        tempModel.OnConfirmedEvent = onConfirmed;
        tempModel.OnCanceledEvent = onCanceled;
		
        this.WindowView.UpdateView (tempModel);
    }
	
    #endregion
}
