/*
 * Raised at the end of StartSession, carrying the controller that started.
 */
using UnityEngine;

public class GameSessionStartEvent : GameEvent
{
	public GameSessionController GameSessionController { get; set; }
}
