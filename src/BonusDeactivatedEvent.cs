/*
 * Event whose handler in the session controller drops the bonus from active ones.
 */
using UnityEngine;

public class BonusDeactivatedEvent : GameEvent
{
    public BonusController CurrentBonusController { get; set; }
}
