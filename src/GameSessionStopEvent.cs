/*
 * Raised last in StopSession, after coins and statistics are settled.
 */
using UnityEngine;

public class GameSessionStopEvent : GameEvent
{
	public GameSessionController GameSessionController { get; set; }
}
