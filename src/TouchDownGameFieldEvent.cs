/*
 * Raised when the first pointer goes down on the game field.
 */
using UnityEngine;

public class TouchDownGameFieldEvent : GameEvent
{
}
