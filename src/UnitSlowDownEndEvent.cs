/*
 * Event payload naming the unit controller whose slowdown ended.
 */
using UnityEngine;

public class UnitSlowDownEndEvent : GameEvent
{
	public UnitController CurrentUnitController { get; set; }
}
