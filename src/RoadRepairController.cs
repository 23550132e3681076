/*
 * Holds the road line that a road-repair object blocks, so it can be freed once the repair ends.
 */
using UnityEngine;

public class RoadRepairController : CoreObjectController
{
	private RoadLineController blockedRoadLine;

	public RoadLineController BlockedRoadLine
	{
		get
		{
			return blockedRoadLine;
		}
		set
		{
			blockedRoadLine = value;
		}
	}
}
