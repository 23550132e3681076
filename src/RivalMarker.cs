/*
 * Map marker for a rival. Drag events are passed to the map's event receiver while its GameObject
 * is active, so dragging across the marker still scrolls the map. A click opens the rival info
 * popup for this rival, makes the map follow a point 5 units above the marker, and plays the click
 * sound. While enabled, every window show or close refreshes the progress bar against the rival's
 * item request, and Init pops the marker in with a scale tween.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.EventSystems;
public class RivalMarker : IWBaseMonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{
    [SerializeField]
    private Transform normalView;
    [SerializeField]
    private Transform disabledView;
    [SerializeField]
    private Animator pinButtonAnimator;
    [SerializeField]
    private Transform pinView;
    [SerializeField]
    private UIRangedProgressBar itemProgressBar;
    [SerializeField]
    private Animator markerAnimator;
    [SerializeField]
    private Transform arrowAnchor;

    private Rival currentRival;

    public Rival CurrentRival
    {
        get
        {
            return currentRival;
        }

        set
        {
            currentRival = value;
        }
    }

    /// <summary>
    /// When the receiver's GameObject is inactive, the drag is dropped rather than handled here.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (IWSingletonMonoBehaviour<MapController>.Instance.MapCameraScroller.MapEventReciever.gameObject.activeSelf)
        {
            IWSingletonMonoBehaviour<MapController>.Instance.MapCameraScroller.MapEventReciever.OnBeginDrag(eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (IWSingletonMonoBehaviour<MapController>.Instance.MapCameraScroller.MapEventReciever.gameObject.activeSelf)
        {
            IWSingletonMonoBehaviour<MapController>.Instance.MapCameraScroller.MapEventReciever.OnDrag(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (IWSingletonMonoBehaviour<MapController>.Instance.MapCameraScroller.MapEventReciever.gameObject.activeSelf)
        {
            IWSingletonMonoBehaviour<MapController>.Instance.MapCameraScroller.MapEventReciever.OnEndDrag(eventData);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        UIRivalInfoPopupWindowController windowController = IWUIManager.Instance.ShowWindow("RivalInfoPopupWindow").WindowController as UIRivalInfoPopupWindowController;
        windowController.ShowRival(CurrentRival, CachedTransform);
        IWSingletonMonoBehaviour<MapController>.Instance.Follow(CachedTransform.position + new Vector3(0f, 5f, 0f));
        IWService<NSAudioService, IWAudioManager>.Instance.Manager.PlayOneShot("sound.ui.button.click");
    }

    /// <summary>
    /// Both window events are unsubscribed in OnDisable, so only enabled markers refresh.
    /// </summary>
    protected virtual void OnEnable()
    {
        IWUIManager.Instance.OnShowWindowEvent += UpdateViewEventHandler;
        IWUIManager.Instance.OnCloseWindowEvent += UpdateViewEventHandler;
    }

    protected virtual void OnDisable()
    {
        IWUIManager.Instance.OnShowWindowEvent -= UpdateViewEventHandler;
        IWUIManager.Instance.OnCloseWindowEvent -= UpdateViewEventHandler;
    }

    protected virtual void UpdateViewEventHandler(IWUIWindow window)
    {
        UpdateView();
    }

    /// <summary>
    /// Shows progress toward the rival's requested item amount and reveals the arrow once the
    /// player holds enough: with 5 requested, holding 5 shows it and holding 4 hides it. Does
    /// nothing until a rival is set.
    /// </summary>
    public virtual void UpdateView()
    {
        if (CurrentRival == null)
        {
            return;
        }

        int current = IWService<ConsumableItemsService, IConsumableItemsManager>.Instance.Manager.GetCurrentItemAmount(CurrentRival.ItemRequest.ItemType);
        itemProgressBar.UpdateView(CurrentRival.ItemRequest.Amount, current);
        arrowAnchor.gameObject.SetActive(current >= CurrentRival.ItemRequest.Amount);
    }

    /// <summary>
    /// Starts from zero scale and kills earlier tweens tagged with this GameObject, so
    /// re-initialising a reused marker does not stack animations. After a random 0.5–1 s wait, it
    /// scales to full size over 0.3 s with an overshoot ease.
    /// </summary>
    public virtual void Init(Rival rival)
    {
        currentRival = rival;
        UpdateView();
        CachedTransform.localScale = Vector3.zero;
        DOTween.Kill(gameObject, false);
        DOTween.Sequence().AppendInterval(Random.Range(0.5f, 1f)).Append(CachedTransform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack)).SetId(gameObject);
    }

    public virtual void HideMarker()
    {
    }
}
