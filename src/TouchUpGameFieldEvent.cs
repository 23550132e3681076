/*
 * Raised when that first pointer is released from the game field.
 */
using UnityEngine;

public class TouchUpGameFieldEvent : GameEvent
{
}
