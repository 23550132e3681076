/*
 * Event payload naming the road object controller that is ready.
 */
using UnityEngine;


public class LightingCarReadyEvent : GameEvent
{
	public RoadObjectController CurrentRoadObjectController { get; set; }
}
