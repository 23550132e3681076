/*
 * Map pin for one order. It forwards drags to the map's event receiver so the map can still be
 * scrolled over it. A click that is not part of a drag raises a selection event and opens the
 * stage info popup for its order. While enabled, the pin view pulses and a coroutine refreshes the
 * ready state and cooldown text every second. Setting CurrentOrder refreshes the icons at once,
 * and GenerateOrder adds a pop-in scale animation that InitOrder does not.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.EventSystems;
using System.Collections;

public class StageMarker : IWBaseMonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{
    [SerializeField]
    private SpriteRenderer icon;
    [SerializeField]
    private SpriteRenderer disabledIcon;
    [SerializeField]
    private TMP_Text cooldownTimer;
    [SerializeField]
    private Transform normalView;
    [SerializeField]
    private Transform disabledView;
    [SerializeField]
    private Animator pinButtonAnimator;
    [SerializeField]
    private Transform pinView;

    private bool isSelected;
    /// <summary>
    /// Created once in Awake with this marker's transform and reused for every click; only
    /// CurrentOrder is updated before it is raised.
    /// </summary>
    private StageMarkerSelectedEvent cachedStageMarkerSelectedEvent;
    private Order currentOrder;
    /// <summary>
    /// A single WaitForSeconds shared by every pass of the update coroutine.
    /// </summary>
    private YieldInstruction delayForUpdate = new WaitForSeconds(1f);
    /// <summary>
    /// Hash of the animator parameter, computed once and used by IsSelected.
    /// </summary>
    private int cachedPinPressedHash = Animator.StringToHash("Pressed");

    public Order CurrentOrder
    {
        get
        {
            return currentOrder;
        }

        set
        {
            // Assigning an order refreshes icons and timer right away.
            currentOrder = value;
            UpdateView();
        }
    }

    protected virtual void Awake()
    {
        cachedStageMarkerSelectedEvent = new StageMarkerSelectedEvent();
        cachedStageMarkerSelectedEvent.SelectedMarker = CachedTransform;
    }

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

    /// <summary>
    /// Kills pulse tweens tagged with pinView and resets its scale, so re-enabling does not stack
    /// pulses. After a random 1–2 s delay that staggers the markers, the pin grows to 1.2 over 1.5
    /// s and shrinks back over 1.5 s: a 3 s cycle repeated 10000 times. Both sequences share the
    /// pinView id, so the Kill call stops the delay and the loop alike.
    /// </summary>
    protected virtual void OnEnable()
    {
        DOTween.Kill(pinView, false);
        pinView.localScale = new Vector3(1f, 1f, 1f);

        DOTween.Sequence().AppendInterval(Random.Range(1f, 2.0f)).AppendCallback(()=> {
            DOTween.Sequence().Append(pinView.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 1.5f).SetEase(Ease.Linear)).Append(pinView.DOScale(new Vector3(1f, 1f, 1f), 1.5f).SetEase(Ease.Linear)).SetLoops(10000).SetId(pinView);
        }).SetId(pinView);

        // Starts the once-per-second timer refresh.
        StartCoroutine(UpdateViewCoroutine());
    }

    /// <summary>
    /// Ignored when the click ends a drag. Closing the popup before showing it replaces any popup
    /// already open with this marker's order; the map then follows a point 5 units above the
    /// marker.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!eventData.dragging)
        {
            cachedStageMarkerSelectedEvent.CurrentOrder = currentOrder;
            EventDispatcher.Instance.Raise(cachedStageMarkerSelectedEvent);

			IWUIManager.Instance.CloseWindow("StageInfoPopupWindow");

			UIStageInfoPopupWindowController windowController = IWUIManager.Instance.ShowWindow("StageInfoPopupWindow").WindowController as UIStageInfoPopupWindowController;
			windowController.ShowOrder(CurrentOrder, CachedTransform);
			IWSingletonMonoBehaviour<MapController>.Instance.Follow(CachedTransform.position + new Vector3(0f, 5f, 0f));
            IWService<NSAudioService, IWAudioManager>.Instance.Manager.PlayOneShot("sound.ui.button.click");
        }
    }

    /// <summary>
    /// Sets the order, kills earlier tweens tagged with this GameObject, and restarts the pop-in:
    /// zero scale, a random 0.5–1 s wait, then growth to full size over 0.3 s with an overshoot
    /// ease.
    /// </summary>
    public virtual void GenerateOrder(Order order)
    {
        CurrentOrder = order;
        CachedTransform.localScale = Vector3.zero;
        DOTween.Kill(gameObject, false);
        DOTween.Sequence().AppendInterval(Random.Range(0.5f, 1f)).Append(CachedTransform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack)).SetId(gameObject);
        UpdateView();
    }

    /// <summary>
    /// Sets the order without animating, so the marker keeps its current scale.
    /// </summary>
    public virtual void InitOrder(Order order)
    {
        CurrentOrder = order;
        UpdateView();
    }

    public bool IsSelected
    {
        get
        {
            return isSelected;
        }

        set
        {
            isSelected = value;
            pinButtonAnimator.SetBool(cachedPinPressedHash, isSelected);
        }
    }

    /// <summary>
    /// Both icons take the sprite looked up under icon.order/item/ plus the order's item type, at
    /// 0.35 scale, before the ready state is refreshed.
    /// </summary>
    public virtual void UpdateView()
    {
        if (CurrentOrder == null)
        {
            return;
        }

        icon.sprite = IWService<IconService, IconManager>.Instance.Manager.GetSpriteById("icon.order/item/" + CurrentOrder.OrderItemType);
        icon.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);
        disabledIcon.sprite = IWService<IconService, IconManager>.Instance.Manager.GetSpriteById("icon.order/item/" + CurrentOrder.OrderItemType);
        disabledIcon.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);
        UpdateTimer();
    }

    /// <summary>
    /// A ready order shows the normal view. Otherwise the disabled view is shown and the cooldown
    /// text comes from the timer registered under the order's Uid; if no such timer exists, the
    /// text keeps its last value.
    /// </summary>
    protected virtual void UpdateTimer()
    {
        if (CurrentOrder == null)
        {
            return;
        }

        if (CurrentOrder.IsReady())
        {
            normalView.gameObject.SetActive(true);
            disabledView.gameObject.SetActive(false);
        }
        else
        {
            normalView.gameObject.SetActive(false);
            disabledView.gameObject.SetActive(true);
            NSTimerController timerController = IWService<NSTimerService, NSTimerManager>.Instance.Manager.GetTimerController(CurrentOrder.Uid);
            if (timerController != null)
            {
                cooldownTimer.text = timerController.GetFormatedTime();
            }
        }
    }

    /// <summary>
    /// Loops for as long as the coroutine runs, refreshing the timer once a second.
    /// </summary>
    protected IEnumerator UpdateViewCoroutine()
    {
        while (true)
        {
            UpdateTimer();
            yield return delayForUpdate;
        }
    }
}
