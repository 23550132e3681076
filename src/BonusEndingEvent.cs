/*
 * Event payload naming the controller whose bonus is ending; no logic.
 */
using UnityEngine;

public class BonusEndingEvent : GameEvent
{
    public BonusController CurrentBonusController { get; set; }
}
