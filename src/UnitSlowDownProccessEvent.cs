/*
 * Event payload naming the unit controller during its slowdown.
 */
using UnityEngine;

public class UnitSlowDownProccessEvent : GameEvent
{
	public UnitController CurrentUnitController { get; set; }
}
