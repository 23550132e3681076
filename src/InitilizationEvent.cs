/*
 * Game event that carries an InitilizationEventType value to its listeners.
 */
using UnityEngine;

public class InitilizationEvent : GameEvent {

  public InitilizationEventType InitilizationEventType {
    get;
    set;
  }

}
