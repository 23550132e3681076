/*
 * Carries the unit controller together with the damage it received.
 */
using UnityEngine;

public class UnitReciveDamageEvent : GameEvent
{
    public UnitController CurrentUnitController { get; set; }

    public Damage CurrentDamage { get; set; }
}
