/*
 * Raised by MapEventReciever when a drag starts, carrying its pointer data.
 */
using UnityEngine.EventSystems;

public class MapBeginDragingEvent : GameEvent {
  public PointerEventData EventData {
    get;
    set;
  }
}
