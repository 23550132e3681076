/*
 * Each one the session controller receives adds one crossed street to the order.
 */
using UnityEngine;

public class UnitCrossStreetEvent : GameEvent
{
	public UnitController CurrentUnitController { get; set; }
}
