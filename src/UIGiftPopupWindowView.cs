/*
 * On show, resets the shine animator, hides the reward message for 0.2 s, and grows the object
 * anchor from zero to full size with a back ease over 1 s. On close it resets the shine animator
 * again. ObjectAnchor is public so subclasses can move the same transform, as the ability popup
 * does on close.
 */
using UnityEngine;

using TMPro;
using DG.Tweening;

public class UIGiftPopupWindowView : UIInfoPopupWindowView {

    [SerializeField]
    private NSAnimatorLinker shineAnimatorLinker;

    [SerializeField]
    private Transform rewardMessageTransform;

    [SerializeField]
    private Transform objectAnchor;

    public Transform ObjectAnchor {
        get {
            return objectAnchor;
        }
        set {
            objectAnchor = value;
        }
    }

    public UIGiftPopupWindowView() {
    }

    public override void OnViewClose(){
        base.OnViewClose();

        shineAnimatorLinker.ResetAnimator ();
    }

    public override void OnViewShow(){
        base.OnViewShow();

        shineAnimatorLinker.ResetAnimator ();
        Sequence objectAnchorSequence = DOTween.Sequence ();
        objectAnchorSequence.AppendInterval (0.2f);
        // Hidden here, before the sequence's 0.2 s interval runs out and its callback shows it
        // again.
        rewardMessageTransform.gameObject.SetActive (false);
        objectAnchorSequence.AppendCallback (() => {
            rewardMessageTransform.gameObject.SetActive (true);
        });
        // The anchor is recentred and shrunk to zero before the scale-in, which undoes any move or
        // shrink from a previous close.
        objectAnchor.localPosition = Vector3.zero;
        objectAnchor.localScale = Vector3.zero;
        // Killing earlier tweens stops a previous fly-out from fighting the new scale-in.
        objectAnchor.DOKill ();
        objectAnchor.DOScale (Vector3.one, 1).SetEase (Ease.OutBack).SetId (objectAnchor);
    }
}
