/*
 * Reports whether a road line holds blocking objects. It checks the line's direct children and
 * counts an active RoadObjectController whose object type is in blockerTypes. IsFree is true when
 * no such child exists. IsBusy is true when such a child sits above y 10. Each getter stores its
 * result in a serialized field so it can be seen in the inspector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Road line controller.
/// </summary>
public class RoadLineController : IWBaseMonoBehaviour
{
	[SerializeField]
	private List<int> blockerTypes;

	[SerializeField]
	private bool isBlocked;
	
	public bool IsBlocked
	{
		get
		{
			return isBlocked;
		}
		set
		{
			isBlocked = value;
		}
	}
	
	[SerializeField]
	private bool isLineFree;

	public virtual bool IsFree
	{
		get
		{
			bool isFree = true;
			
			// Every child is expected to carry a RoadObjectController. The loop does not stop
			// early, so the time taken grows with the number of children.
			foreach (Transform transform in CachedTransform)
			{
				RoadObjectController roadObjectController = transform.GetComponent<RoadObjectController>();
				if (blockerTypes.Contains(roadObjectController.CurrentRoadObject.ObjectType) && roadObjectController.gameObject.activeSelf)
				{
					isFree = false;
				}
			}
			
			isLineFree = isFree;
			return isFree;
		}
	}

	[SerializeField]
	private bool isLineBusy;
	
	public virtual bool IsBusy
	{
		get
		{
			bool isBusy = false;
			
			foreach (Transform transform in CachedTransform)
			{
				RoadObjectController roadObjectController = transform.GetComponent<RoadObjectController>();
				if (blockerTypes.Contains(roadObjectController.CurrentRoadObject.ObjectType) && roadObjectController.gameObject.activeSelf)
				{
					Vector3 position = transform.position;
					// Only the world-space y position is tested. A blocker at y 10 exactly does
					// not make the line busy.
					if (position.y > 10f)
					{
						isBusy = true;
					}
				}
			}
			
			isLineBusy = isBusy;
			return isBusy;
		}
	}

	/// <summary>
	/// Highlights the line.
	/// </summary>
	public virtual void HighlightLine()
	{
	}
}
