using UnityEngine;

// 미션창에서 순서 선택하면 호출됨.
public class StageMarkerSelectedEvent : GameEvent {
  /// <summary>
  /// Listeners receive the marker Transform and CurrentOrder together in one event.
  /// </summary>
  public Transform SelectedMarker {
    get;
    set;
  }

  public Order CurrentOrder {
    get;
    set;
  }
}
