/*
 * Spawns single trophies on request only. ResetSpawnDelay sets the target to float.MaxValue, so
 * once StartSpawning or a spawn has run, the base timer never fires. Spawning then comes from
 * callers such as TrafficSpawner through SpawnRandom, SpawnAt or SpawnByType. Each trophy is
 * pooled, placed at the chosen lane's position as a child of that lane, and routed to the lane's
 * mirrored y at a randomised speed. SpawnByType picks the trophy by group; the other paths take
 * the manager's next trophy for the current street count.
 */
using UnityEngine;
using System.Linq;

public class TrophySpawner : RoadObjectSpawner
{
	public const int TrophyTimeToLeaveScreenVarRPC = 20;
	public const float TrophyTimeToLeaveScreen = 3.96f;

	public override bool SpawnRandom()
	{
		RoadLineController roadLineController = GetNextRoadLine();

		return SpawnAt(roadLineController);
	}

	public virtual bool SpawnByType(TrophyGroupType trophyGroupType, RoadLineController roadLineController)
	{
		if(roadLineController != null)
		{
			// The reset keeps the timer target at float.MaxValue, so this spawn does not schedule
			// another.
			ResetSpawnDelay();
			
			Trophy trophy = IWService<TrophyService, ITrophyManager>.Instance.Manager.GetTrophyByGroup(trophyGroupType);
			// The trophy starts exactly at the lane's origin, with no offset.
			CreateObjectAt( trophy, roadLineController.CachedTransform.position, roadLineController.CachedTransform);
			
			return true;
		}
		
		return false;
	}

	public override bool SpawnAt(RoadLineController roadLineController)
	{
		if(roadLineController != null)
		{
			ResetSpawnDelay();

            CreateObjectAt(roadLineController.CachedTransform.position, roadLineController.CachedTransform);

			return true;
		}

		return false;
	}

	public override float ResetSpawnDelay()
	{
		CurrentSpawnTime = 0;
		// Time.deltaTime sums cannot reach float.MaxValue, so UpdateSpawner's spawn branch is
		// effectively off.
		TargetSpawnTime = float.MaxValue;

		return TargetSpawnTime;
	}

	public override RoadLineController GetNextRoadLine()
	{
		// Filters only on IsBusy, so blocked lanes can be chosen. With none free it returns null,
		// and SpawnAt then returns false.
		var roadLines = CurrentStreetController.RoadLineControllers.Where( x => x.IsBusy == false );
		int randomRoadLineIndex = Random.Range(0, roadLines.Count());

		RoadLineController roadLineController = roadLines.ElementAtOrDefault(randomRoadLineIndex);

		return roadLineController;
	}

	public virtual CoreObjectController CreateObjectAt(Trophy trophy, Vector3 posititon, Transform anchor)
	{
		RoadObjectController roadObjectController = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<RoadObjectController>(trophy.ResourceUid, true);
		TrophyController trophyController = roadObjectController as TrophyController;

        RoadObject roadObject = new RoadObject();
        
        roadObject.MaxSpeed = GetTargetSpeed();
		roadObject.Speed = roadObject.MaxSpeed;
		roadObject.ObjectType = (int)RoadObjectType.Trophy;

		trophyController.Init(trophy, roadObject);

		roadObjectController.CachedTransform.SetParent(anchor.transform);
		roadObjectController.CachedTransform.position = posititon;

		// A lane at (2, 9) gives a route target of (2, -9).
		roadObjectController.SetRoute( new Vector2(posititon.x, -anchor.transform.position.y) );

		return roadObjectController;
	}

	public virtual CoreObjectController CreateObjectAt(Vector3 posititon, Transform anchor)
	{
		// Resolves the trophy for the current street count, then shares placement with the
		// explicit-trophy overload.
		Trophy trophy = IWService<TrophyService, ITrophyManager>.Instance.Manager.GetNextTrophy(IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.CurrentStreetsAmount);
		return CreateObjectAt(trophy, posititon, anchor);
	}

	protected virtual float GetTargetSpeed()
	{
        int speedVar = Random.Range(0, TrophyTimeToLeaveScreenVarRPC);
        // speedVar 0 to 19 gives a time of 3.96 to 4.7124 seconds, so the speed runs from about
        // 4.55 down to about 3.82.
        float timeToLeave = TrophyTimeToLeaveScreen + (TrophyTimeToLeaveScreen * (speedVar / 100f ));
        
		float targetSpeed = 18f / timeToLeave;

		return targetSpeed;
	}
}
