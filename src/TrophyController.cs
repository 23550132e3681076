/*
 * Road object controller for a trophy. It stores the Trophy it represents, moves along its own
 * negative up axis at the road object's speed, and returns itself to the pool once
 * IsReachedPosition reports arrival.
 */
using UnityEngine;

public class TrophyController : RoadObjectController {

    private Trophy currentTrophy;

    public Trophy CurrentTrophy { get {return currentTrophy;} set {currentTrophy = value;} }

	public virtual void Init(Trophy trophy, RoadObject roadObject)
	{		
        CurrentTrophy = trophy;

        base.Init(roadObject);
	}

	public override void Move()
	{	
        Vector3 positionOffset = CachedTransform.up * CurrentRoadObject.Speed * -1f;	
        CachedRigidbody2D.velocity = positionOffset;

		if (IsReachedPosition())
		{
            IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(CachedTransform);
		}
	}

    protected override void Update()
    {
        base.Update();
    }
}
