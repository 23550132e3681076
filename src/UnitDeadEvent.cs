/*
 * Event payload naming the unit controller concerned; it holds no logic.
 */
using UnityEngine;

public class UnitDeadEvent : GameEvent
{
    public UnitController CurrentUnitController { get; set; }
}
