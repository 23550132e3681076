/*
 * Drives a pooled road object. Init binds its RoadObject data and clears the destroyed and
 * following flags, Update adds Acceleration to Speed each frame unless slowing down, and Move sets
 * the 2D rigidbody velocity along the object's negative up axis. SetRoute records a target, and
 * Move returns the object to the pool once IsReachedPosition sees the distance to that target
 * start growing. While the component is enabled, a global unit-death event is forwarded to the
 * object's state machine.
 */
using UnityEngine;
using BehaviourMachine;

public class RoadObjectController : CoreObjectController, IRoadObjectBehaviour
{
    #region Const

    public static int OnUnitDeadEventId = GlobalBlackboard.FindIndex("OnUnitDead");

    #endregion

    #region ExposedVariables
    [SerializeField]
    private RoadObject currentRoadObject;

    #endregion

    #region PrivateVariables
    private Vector2 toPosition;

    private float lastSqrMagnitude;

    private bool isFollowingRoadObject;

    private bool isDestroied;

    private float speedDirection = 1;

    #endregion

    #region PublicVariables

    public bool IsDestroied
    {
        get
        {
            return this.isDestroied;
        }
        set
        {
            this.isDestroied = value;
        }
    }

    public bool IsFollowingRoadObject
    {
        get
        {
            return this.isFollowingRoadObject;
        }
        set
        {
            this.isFollowingRoadObject = value;
        }
    }

    public RoadObject CurrentRoadObject
    {
        get
        {
            return currentRoadObject;
        }
        set
        {
            currentRoadObject = value;
        }
    }

    #endregion

    #region Methods

    public virtual void Init(RoadObject roadObject)
    {
        this.CurrentRoadObject = roadObject;
        this.isDestroied = false;
        this.isFollowingRoadObject = false;
    }

    protected virtual void Update()
    {
        // While slowing down, Speed isn't changed here, so the only speed reduction comes from
        // StopAtPoint setting Speed directly.
        if (speedDirection < 0)
        {
            return;
        }
        CurrentRoadObject.Speed += CurrentRoadObject.Acceleration * this.speedDirection;
    }

    protected virtual void OnEnable()
    {
        EventDispatcher.Instance.AddListener<UnitDeadEvent>(OnUnitDeadEventHandler, ListnerPriority.Normal);
    }

    protected virtual void OnDisable()
    {
        EventDispatcher.Instance.RemoveListener<UnitDeadEvent>(OnUnitDeadEventHandler, ListnerPriority.Normal);
    }

    private void OnUnitDeadEventHandler(UnitDeadEvent unitDeadEvent)
    {
        CurrentStateMachine.SendEvent(OnUnitDeadEventId);
    }

    public void SetRoute(Vector2 to)
    {
        toPosition = to;
        // Seeds the distance baseline. Without this call lastSqrMagnitude is 0, and
        // IsReachedPosition reports true at the first nonzero distance.
        lastSqrMagnitude = (CachedRigidbody2D.position - toPosition).sqrMagnitude;
    }

    public virtual void Move()
    {
        // The Vector3 is assigned to a 2D velocity, so its z part is dropped.
        Vector3 moveVector = CachedTransform.up * CurrentRoadObject.Speed * -1;
        CachedRigidbody2D.velocity = moveVector;
        if (IsReachedPosition())
        {
            IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(gameObject);
        }
    }

    public bool IsReachedPosition()
    {
        float sqrMagnitude = (CachedRigidbody2D.position - toPosition).sqrMagnitude;
        // The target counts as reached once the distance grows compared with the last check,
        // meaning the object has moved past it. Otherwise the baseline shrinks to the new
        // distance.
        if (sqrMagnitude > lastSqrMagnitude)
        {
            return true;
        }
        else
        {
            lastSqrMagnitude = sqrMagnitude;
            return false;
        }
    }

    public void Stop()
    {
        this.CachedRigidbody2D.velocity = Vector2.zero;
    }

    public void SpeedDown()
    {
        this.speedDirection = -1f;
    }

    public void SpeedUp()
    {
        this.speedDirection = 1;
    }

    public void StopAtPoint(Vector2 stopPoint)
    {
        this.SpeedDown();
        // Speed eases with height above the stop point over 3 units. At 1.5 above with MaxSpeed 6
        // the speed is 3; at or below the point it is 0, since Lerp clamps t.
        this.CurrentRoadObject.Speed = Mathf.Lerp(0, this.CurrentRoadObject.MaxSpeed, (this.CachedRigidbody2D.position.y - stopPoint.y) / 3.0f);
    }

    #endregion
}
