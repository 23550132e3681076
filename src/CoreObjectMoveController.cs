/*
 * Moves a road object with its rigidbody along its local down direction and detects when it has
 * passed a target point. SetRoute stores the target and a starting squared distance. Move sets the
 * velocity from Speed times a coefficient that SpeedUp sets to 1 and Stop or SpeedDown set to 0.
 * IsReachedPosition reports arrival once that distance begins to grow.
 */
using UnityEngine;

public class CoreObjectMoveController : CoreObjectController, IRoadObjectBehaviour 
{
    private Vector2 toPosition;
    private float lastSqrMagnitude;

    private float speed;
    public float Speed
    {
        get { return speed; }
        set { speed = value; }
    }

    private float speedCoef = 1f;

    public void SetRoute (Vector2 to) 
    {
        toPosition = to;
        // Baseline for IsReachedPosition; set the route before polling it.
        lastSqrMagnitude = (CachedRigidbody2D.position - toPosition).sqrMagnitude;
    }


    public virtual void Move () 
    {
        
        // Up times -1 is local down; a coefficient of 0 gives zero velocity.
        Vector3 direction = (this.CachedTransform.up*Speed* speedCoef) * -1;
        CachedRigidbody2D.velocity = direction;
    }

    public bool IsReachedPosition () 
    {
        float sqrMagnitude = (CachedRigidbody2D.position - toPosition).sqrMagnitude;
        // Arrival means moving away: distances 9, 4, 1 and then 2 return false, false, false and
        // true. An unchanged distance counts as not reached.
        if (sqrMagnitude > this.lastSqrMagnitude) 
        {
            return true;
        }

        lastSqrMagnitude = sqrMagnitude;
        return false;
    }

    public void Stop () 
    {
        speedCoef = 0;
    }

    public void SpeedDown()
    {
        speedCoef = 0;
    }

    public void SpeedUp()
    {
        speedCoef = 1;
    }

    public void StopAtPoint(Vector2 stopPoint)
    {
    }

}
