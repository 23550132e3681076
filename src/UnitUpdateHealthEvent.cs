/*
 * Event payload naming the unit controller whose health was updated.
 */
using UnityEngine;

public class UnitUpdateHealthEvent : GameEvent
{
	public UnitController CurrentUnitController { get; set; }
}
