/*
 * Raised on each drag update; MapCameraScroller pans the camera by its delta.
 */
using UnityEngine.EventSystems;

public class MapDragingEvent : GameEvent {
  public PointerEventData EventData {
    get;
    set;
  }
}
