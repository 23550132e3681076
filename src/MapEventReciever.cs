/*
 * Turns Unity EventSystem pointer callbacks on the map into MapClickEvent and drag events on the
 * EventDispatcher. The first pointer pressed is tracked to detect taps, and the pointer that
 * starts a drag gates OnDrag on touch devices. One event object of each kind is created once and
 * reused for every raise, with only its EventData replaced, so a listener sees the same instance
 * each time.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class MapEventReciever : MonoBehaviour, IEventSystemHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler {
  /// <summary>
  /// -1 means no pointer is tracked; only the first pointer pressed is used for tap detection.
  /// </summary>
  int firstPointerId = -1;
  /// <summary>
  /// Pointer that began the current drag, or -1 for none.
  /// </summary>
  int dragPointerId = -1;
  bool isDraging;
  MapDragingEvent cachedMapDragingEvent;
  MapBeginDragingEvent cachedMapBeginDragingEvent;
  MapEndDragingEvent cachedMapEndDragingEvent;
  MapClickEvent cachedMapClickEvent;
  Vector2 lastPointerDownPosition;
  float lastPointerDownTime = -1;
  float clickDelay;

  protected virtual void Awake() {
    cachedMapDragingEvent = new MapDragingEvent();
    cachedMapBeginDragingEvent = new MapBeginDragingEvent();
    cachedMapEndDragingEvent = new MapEndDragingEvent();
    cachedMapClickEvent = new MapClickEvent();
  }

  public void OnPointerDown(PointerEventData eventData) {
    // A pointer pressed while another is tracked is ignored, so a second finger doesn't restart
    // the tap timer.
    if (firstPointerId == -1) {
      firstPointerId = eventData.pointerId;
      lastPointerDownPosition = eventData.position;
      lastPointerDownTime = Time.time;
    }
  }

  public void OnPointerUp(PointerEventData eventData) {
    if (firstPointerId == eventData.pointerId) {
      firstPointerId = -1;
      // Tap test: released within 0.2 s and moved under about 22 pixels; e.g. a (10,15) shift
      // gives 325, below 500, and counts as a click.
      if (Mathf.Abs(lastPointerDownTime - Time.time) < 0.2f) {
        var distance = lastPointerDownPosition - eventData.position;
        if (distance.sqrMagnitude < 500) {
          cachedMapClickEvent.EventData = eventData;
          EventDispatcher.Instance.Raise(cachedMapClickEvent);
        }
      }
    }
  }

  public void OnPointerClick(PointerEventData eventData) { }

  public void OnDrag(PointerEventData eventData) {
    // On touch-capable platforms, drag updates are dropped until OnBeginDrag has recorded a drag
    // pointer.
    if (dragPointerId == -1 && Input.touchSupported) {
      return;
    }
    cachedMapDragingEvent.EventData = eventData;
    EventDispatcher.Instance.Raise(cachedMapDragingEvent);
  }

  public void OnBeginDrag(PointerEventData eventData) {
    isDraging = true;
    if (dragPointerId == -1) {
      dragPointerId = eventData.pointerId;
    }
    cachedMapBeginDragingEvent.EventData = eventData;
    EventDispatcher.Instance.Raise(cachedMapBeginDragingEvent);
  }

  public void OnEndDrag(PointerEventData eventData) {
    isDraging = false;
    // Only the recorded pointer clears the drag id, yet the end event is raised for every pointer.
    if (dragPointerId == eventData.pointerId) {
      dragPointerId = -1;
    }
    cachedMapEndDragingEvent.EventData = eventData;
    EventDispatcher.Instance.Raise(cachedMapEndDragingEvent);
  }
}
