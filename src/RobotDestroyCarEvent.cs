/*
 * Event payload naming the road object controller of the targeted car.
 */
using UnityEngine;

public class RobotDestroyCarEvent : GameEvent
{
	public RoadObjectController TargetCarController { get; set; }
}
