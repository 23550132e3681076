/*
 * Creates the gift popup model and sets a 0.5 s close delay. The icon overload of ShowPopup
 * ignores its sprite and passes the message, title and callbacks to the base overload.
 */
using UnityEngine;

public class UIGiftPopupWindowController : UIInfoPopupWindowController {

    public UIGiftPopupWindowController() {
    }

    public override IWWindowModel CreateModel(){
        UIGiftPopupWindowModel entity = new UIGiftPopupWindowModel ();
        return entity;
    }   

    public override void UpdateWindow(IWUIWindow window){
        base.UpdateWindow(window);
    }

    public virtual void ShowPopup (string message, string title, Sprite icon, System.Action onConfirmed, System.Action onCanceled) {
        ShowPopup (message, title, onConfirmed, onCanceled);
    }

    /// <summary>
    /// 0.5 s equals the length of the move and scale tweens in
    /// UIAbilityPopupWindowView.OnViewClose.
    /// </summary>
    protected override float GetCloseTimeDelay ()
    {
        return  0.5f;
    }
}
