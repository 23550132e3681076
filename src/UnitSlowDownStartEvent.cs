/*
 * Event payload naming the unit controller whose slowdown starts.
 */
using UnityEngine;

public class UnitSlowDownStartEvent : GameEvent
{
	public UnitController CurrentUnitController { get; set; }
}
