/*
 * Raised when a drag ends; MapCameraScroller starts its inertial glide from it.
 */
using UnityEngine.EventSystems;

public class MapEndDragingEvent : GameEvent {
  public PointerEventData EventData {
    get;
    set;
  }
}
