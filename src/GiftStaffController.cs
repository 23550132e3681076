/*
 * Moves a gift's map object out of the map for a reveal and back again. Awake records the starting
 * world position and parent. ShowStaff detaches the object, grows and lifts it, flies it to the
 * screen centre and shows an unlock popup. Closing that popup calls ReturnToDefault, which
 * reparents the object, tweens it back at normal scale and restores the Default layer. Every tween
 * uses the transform as its id, so each phase kills whatever the other left running.
 */
using System;

using UnityEngine;
using DG.Tweening;

public class GiftStaffController : IWBaseMonoBehaviour
{

    /// <summary>
    /// Captured in Awake, so it is where the object stood when it woke, not where it is when
    /// ReturnToDefault runs.
    /// </summary>
    private Vector3 defaultPosition;

    private Transform cachedParent;

    public virtual void Awake ()
    {
        defaultPosition = CachedTransform.position;
        cachedParent = CachedTransform.parent;
    }

    public virtual void ShowStaff (Action onComplete)
    {

        DOTween.Kill (CachedTransform, false);

        Sequence mySequence = DOTween.Sequence ();

        // Detaching runs the tweens in world space, free of the parent's transform; cachedParent
        // restores the parent later.
        CachedTransform.parent = null;
        CachedTransform.localScale = Vector3.zero;

        // World point at the screen centre, with z then forced to 0.
        Vector3 cameraOffset = IWSingletonMonoBehaviour<MapController>.Instance.MapCamera.ScreenToWorldPoint (new Vector3 ((Screen.width * 0.5f), (Screen.height * 0.5f)));
        cameraOffset = new Vector3 (cameraOffset.x, cameraOffset.y, 0);

        // Timeline: from 0.8 s the object scales from 0 to 1 and rises 10 units over 2 s; from 3 s
        // it flies to the screen centre and doubles in scale over 1.5 s; the popup opens at 3.5 s,
        // midway through the flight.
        mySequence.Insert (0.8f, CachedTransform.DOScale (Vector3.one, 2f).SetEase (Ease.Linear));
        mySequence.Insert (0.8f, CachedTransform.DOMove (CachedTransform.position + Vector3.up * 10, 2f).SetEase (Ease.Linear));
        mySequence.Insert (3, CachedTransform.DOMove (cameraOffset, 1.5f).SetEase (Ease.OutExpo));
        mySequence.Insert (3, CachedTransform.DOScale (Vector3.one * 2, 1.5f).SetEase (Ease.OutExpo));
        mySequence.InsertCallback (3.5f, delegate {

            string giftIconPath = string.Empty;
            string popupLabel = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid ("label.item.unlocked", "no text");
            UIGiftPopupWindowController window = IWUIManager.Instance.ShowWindow ("GiftPopupWindow").WindowController as UIGiftPopupWindowController;
            // Only the first popup callback is handled: it starts the return and then calls
            // onComplete if one was given.
            window.ShowPopup (giftIconPath, popupLabel, delegate {

                ReturnToDefault ();
                if (onComplete != null) {
                    onComplete();
                }

            }, delegate {



            });

        });
        mySequence.SetId (CachedTransform);

        // Layers switch at once, before any tween moves, and stay raised until ReturnToDefault.
        ChangeLayersToTop ();

        IWService<NSAudioService, IWAudioManager>.Instance.Manager.PlayOneShot ("sound.ui.levelup", 0f);

    }

    public virtual void ReturnToDefault ()
    {

        // Setting Transform.parent keeps the world position, so the return tween starts from where
        // the reveal left the object.
        CachedTransform.parent = cachedParent;
        DOTween.Kill (CachedTransform, false);

        Sequence mySequence = DOTween.Sequence ();

        mySequence.Insert (0f, CachedTransform.DOMove (defaultPosition, 2f).SetEase (Ease.OutExpo));
        mySequence.Insert (0f, CachedTransform.DOScale (Vector3.one, 2f).SetEase (Ease.OutExpo));

        mySequence.SetId (CachedTransform);

        ChangeLayersToDefault ();

    }

    public virtual void ChangeLayersToTop ()
    {

        // Passing true includes inactive children too, so every object in the hierarchy changes
        // layer.
        Transform[] allChildren = GetComponentsInChildren<Transform> (true);
        foreach (Transform child in allChildren) {
            child.gameObject.layer = LayerMask.NameToLayer ("GameMapTop");
        }
    }

    public virtual void ChangeLayersToDefault ()
    {

        Transform[] allChildren = GetComponentsInChildren<Transform> (true);
        foreach (Transform child in allChildren) {
            child.gameObject.layer = LayerMask.NameToLayer ("Default");
        }
    }
}
