/*
 * Holds a seagull's candidate flight paths and delay range, hands out random picks of each, and
 * turns the bird each frame to face back along its movement.
 */
using System.Collections.Generic;
using UnityEngine;

public class SeagullController : CoreObjectController
{
    [SerializeField]
    private List<Vector3[]> pathes;

    [SerializeField]
    private Vector2 flyDelayRange;

    private Vector3 prevPosition;

    public virtual void Init(List<Vector3[]> pathes)
    {
        this.pathes = pathes;
    }

    public List<Vector3[]> Pathes
    {
        get
        {
            return pathes;
        }

        set
        {
            pathes = value;
        }
    }

    public Vector2 FlyDelayRange
    {
        get
        {
            return flyDelayRange;
        }

        set
        {
            flyDelayRange = value;
        }
    }

    public virtual Vector3[] GetRandomPath()
    {
        // An empty list yields null; a null list throws on Count.
        if(pathes.Count > 0)
        {
            return pathes[UnityEngine.Random.Range(0, pathes.Count)];
        }
        return null;
    }

    public virtual float GetRandomDelay()
    {
        // Float Range picks a delay between x and y, so (5, 15) gives 5 to 15 seconds.
        return UnityEngine.Random.Range(flyDelayRange.x, flyDelayRange.y);
    }

    protected virtual void LateUpdate()
    {
        Vector3 position = CachedTransform.position;
        // The bird only turns after moving more than about 0.03 units (0.001 squared) since the
        // last frame, which also keeps a zero vector away from LookRotation.
        if((prevPosition - position).sqrMagnitude > 0.001f)
        {
            // LookRotation of prevPosition minus position points from the current position back
            // toward the previous one.
            CachedTransform.rotation = Quaternion.LookRotation(prevPosition - position);
        }
        prevPosition = position;
    }
}
