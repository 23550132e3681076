/*
 * Raised by MapEventReciever on a short, nearly still tap; MapCameraScroller checks it for double
 * taps.
 */
using UnityEngine.EventSystems;

public class MapClickEvent : GameEvent {
  public PointerEventData EventData {
    get;
    set;
  }
}
