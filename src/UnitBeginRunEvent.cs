/*
 * Event payload naming the unit controller that begins running.
 */
using UnityEngine;

public class UnitBeginRunEvent : GameEvent
{
    public UnitController CurrentUnitController { get; set; }
}
