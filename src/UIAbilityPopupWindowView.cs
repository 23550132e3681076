/*
 * Shows the gift popup with the current experience multiplier, then on close flies the shared
 * object anchor toward the level bar icon in the main panel. The base class handles the shine and
 * scale-in animation. This class only adds the multiplier label on show and the fly-out on close.
 */
using UnityEngine;

using TMPro;
using DG.Tweening;

public class UIAbilityPopupWindowView : UIGiftPopupWindowView {

    [SerializeField]
    private TMP_Text coefLabel;

    [SerializeField]
    private Transform rewardView;

    public UIAbilityPopupWindowView() {
    }

    public override void OnViewShow(){
        base.OnViewShow();

        // The multiplier is written after an "x" prefix, so a multiplier of 2 appears as "x2".
        coefLabel.text = string.Format ("x{0}", IWService<AbilityService, AbilityManager>.Instance.Manager.GetCurrentExpMultiplier ());
    }

    public override void OnViewClose(){
        base.OnViewClose();

        IWUIWindow window = IWUIManager.Instance.GetShowedWindowByName ("MainPanelWindow");
        // If the main panel is not showing, or it has no level bar, the anchor stays where it is
        // and only the base close runs.
        if (window != null) {
            UIUserLevelBarViewController  userLevelBarViewController = window.GetComponentInChildren<UIUserLevelBarViewController> ();
            if (userLevelBarViewController != null) {
                // Kills any running tween on the anchor, such as the scale-in started in the base
                // OnViewShow, so it cannot fight the move and shrink.
                ObjectAnchor.DOKill ();
                ObjectAnchor.DOMove (userLevelBarViewController.Icon.transform.position, 0.5f).SetId (ObjectAnchor);
                ObjectAnchor.DOScale (new Vector3(0.2f, 0.2f, 0.2f), 0.5f).SetId (ObjectAnchor);
            }
        }
    }
}
