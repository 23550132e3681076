/*
 * Event payload naming the road object controller that starts.
 */
using UnityEngine;

public class LightingCarStartEvent : GameEvent
{
	public RoadObjectController CurrentRoadObjectController { get; set; }
}
