/*
 * No payload; the ambulance come node finishes when this arrives.
 */
using UnityEngine;

public class UnitReviveEvent : GameEvent
{
}
