/*
 * Drives a gift box on the map. The box is placed with a gift, and it passes drags through to the
 * map's scroll receiver. On click it claims the gift, opens the box and hands the matching map
 * object to GiftStaffController.ShowStaff, which flies the object to the screen and shows a popup.
 * Once that popup closes, a second popup appears; closing it hides the box and returns it to the
 * pool after five seconds.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class GiftBoxViewController : IWBaseMonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{

    /// <summary>
    /// Animator with the "Open" and "Hide" triggers fired during the claim sequence.
    /// </summary>
    [SerializeField]
    private Animator giftBoxAnimator;

    private Gift currentGift;
    public Gift CurrentGift {
        get { return currentGift; }
        set { currentGift = value; }
    }

    /// <summary>
    /// Hashes are computed once per instance, so SetTrigger does not hash the names on every call.
    /// </summary>
    private int giftBoxOpenAnimatorHash = Animator.StringToHash ("Open");
    private int giftBoxHideAnimatorHash = Animator.StringToHash ("Hide");

    public virtual void Init (Gift gift)
    {
        currentGift = gift;
    }

    /// <summary>
    /// Init runs first so CurrentGift is set before anything reads it; silence true skips the
    /// particle and sound effects.
    /// </summary>
    public virtual void Spawn (Gift gift, Vector3 position, bool silence = false)
    {

        #region init

        Init (gift);

        CachedTransform.position = position;

        #endregion

        #region FX

        if (!silence) {

            Transform explosionFx = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<Transform> ("gift.explosion.particles", true);
            explosionFx.position = position;
            NSPoolLinker poolLinker = explosionFx.GetComponent<NSPoolLinker> ();
            poolLinker.Return (4f);

            IWService<NSAudioService, IWAudioManager>.Instance.Manager.PlaySound ("sound.region.unlocked", false, 0f, 0f);

        }

        #endregion
    }

    /// <summary>
    /// Drag events reach the map's event receiver only while its object is active, so a drag that
    /// starts on the box still goes to the map.
    /// </summary>
    public void OnBeginDrag (PointerEventData eventData)
    {
        if (IWSingletonMonoBehaviour<MapController>.Instance.MapCameraScroller.MapEventReciever.gameObject.activeSelf) {
            IWSingletonMonoBehaviour<MapController>.Instance.MapCameraScroller.MapEventReciever.OnBeginDrag (eventData);
        }
    }

    public void OnDrag (PointerEventData eventData)
    {
        if (IWSingletonMonoBehaviour<MapController>.Instance.MapCameraScroller.MapEventReciever.gameObject.activeSelf) {
            IWSingletonMonoBehaviour<MapController>.Instance.MapCameraScroller.MapEventReciever.OnDrag (eventData);
        }
    }

    public void OnEndDrag (PointerEventData eventData)
    {
        if (IWSingletonMonoBehaviour<MapController>.Instance.MapCameraScroller.MapEventReciever.gameObject.activeSelf) {
            IWSingletonMonoBehaviour<MapController>.Instance.MapCameraScroller.MapEventReciever.OnEndDrag (eventData);
        }
    }

    public void OnPointerClick (PointerEventData eventData)
    {

        #region if can claim

        // A gift already in the claimed list ignores further clicks, so the reveal plays once per
        // gift.
        if (!IWService<GiftsService, GiftsManager>.Instance.Manager.IsClaimed (CurrentGift)) {

            Debug.Log ("claim gift!");

            // Claiming comes first, so anything CheckGifts reads from the profile already lists
            // this gift as claimed.
            IWService<GiftsService, GiftsManager>.Instance.Manager.ClaimGift (CurrentGift);

            IWSingletonMonoBehaviour<MapController>.Instance.CheckGifts (false);

            giftBoxAnimator.SetTrigger (giftBoxOpenAnimatorHash);

            // The map object whose uid equals the gift's ResourceUid is shown at zero scale at the
            // box's position, so ShowStaff's tweens start from the box.
            GiftStaffController currentGiftStaffController = IWSingletonMonoBehaviour<MapController>.Instance.GetMapStaffByUid (CurrentGift.ResourceUid);

            currentGiftStaffController.gameObject.SetActive (true);
            currentGiftStaffController.CachedTransform.localScale = new Vector3 (0, 0, 0);
            currentGiftStaffController.CachedTransform.position = CachedTransform.position;

            // Runs after the map object's own popup has closed and the object has started back to
            // its place.
            currentGiftStaffController.ShowStaff (delegate {

                string giftIconPath = string.Empty;
                string popupLabel = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid ("label.experience.multiplier", "no text");
                UIGiftPopupWindowController window = IWUIManager.Instance.ShowWindow ("AbilityRewardPopupWindow").WindowController as UIGiftPopupWindowController;
                // Only the first callback does anything: it fires the hide trigger and schedules
                // pooling.
                window.ShowPopup (giftIconPath, popupLabel, delegate {

                    giftBoxAnimator.SetTrigger (giftBoxHideAnimatorHash);

                    // Killing tweens that use this transform as their id stops any earlier hide
                    // sequence; the new one takes the same id so a later Kill can stop it too.
                    DOTween.Kill (CachedTransform, false);
                    Sequence mySeqHideGift = DOTween.Sequence ();
                    mySeqHideGift.AppendInterval (5f).AppendCallback (delegate {
                        IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return (CachedTransform);
                    });
                    mySeqHideGift.SetId (CachedTransform);

                }, delegate {

                });

            });

            // Aims the camera 5 units above the box right away, while the reveal is still running,
            // not after the popups.
            IWSingletonMonoBehaviour<MapController>.Instance.Follow (CachedTransform.position + new Vector3 (0, 5f, 0));
        }

        #endregion
    }
}
