/*
 * Event payload naming the unit controller that is ready to run.
 */
using UnityEngine;

public class UnitReadyForRunEvent : GameEvent
{
    public UnitController CurrentUnitController { get; set; }
}
