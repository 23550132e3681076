/*
 * Event whose handler in the session controller marks the bonus active.
 */
using UnityEngine;

public class BonusActivatedEvent : GameEvent
{
    public BonusController CurrentBonusController { get; set; }
}
