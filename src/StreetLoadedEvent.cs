/*
 * Event with no payload; receivers learn only that it happened.
 */
using UnityEngine;

public class StreetLoadedEvent : GameEvent
{
    
}
