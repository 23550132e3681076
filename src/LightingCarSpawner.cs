/*
 * Spawns a police car with lights into a random unblocked, free lane once the order has covered at
 * least 11 streets. The car moves at twice the speed the street's traffic spawner would pick. A
 * spawn marks the lane blocked, raises LightingCarReadyEvent with the new controller, and pauses
 * the street's trophy pack spawner for 3 seconds. The random delay between attempts shrinks as
 * order complexity rises.
 */
using UnityEngine;
using System.Linq;

public class LightingCarSpawner : RoadObjectSpawner
{
	[SerializeField]
	private Vector2 spawnDelayRange = default(Vector2);

	public override bool SpawnRandom()
	{
        RoadLineController roadLine = GetNextRoadLine();

		return SpawnAt(roadLine);
	}

	public override bool SpawnAt(RoadLineController roadLineController)
	{
		if(roadLineController != null)
		{
			// The reset comes before the streets check, so below 11 streets each failed attempt
			// still waits a full new interval.
			ResetSpawnDelay();

			if(IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.CurrentStreetsAmount < 11)
			{
				return false;
			}

			// Both GetNextRoadLine here and the base version skip IsBlocked lanes, so this lane is
			// not chosen again while it stays blocked.
			roadLineController.IsBlocked = true;

			RoadObjectController roadObjectController = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<RoadObjectController>("car.police.lighting.controller", true);
            RoadObject roadObject = new RoadObject();

			var carSpawner = CurrentStreetController.GetSpawnerByType(RoadObjectType.Car) as TrafficSpawner;
			// TrafficSpawner.GetTargetSpeed is randomised on each call, so this doubles one fresh
			// sample.
			roadObject.MaxSpeed = carSpawner.GetTargetSpeed() * 2;
			roadObject.Speed = roadObject.MaxSpeed;
			roadObject.ObjectType = (int)RoadObjectType.Car;
			roadObject.Acceleration = 10;

			LightingCarController lightingCarController = roadObjectController as LightingCarController;
			lightingCarController.Init(roadLineController, roadObject);

			lightingCarController.CachedTransform.SetParent(roadLineController.CachedTransform);
			lightingCarController.CachedTransform.position = roadLineController.CachedTransform.position;

			// The route target mirrors the lane's y, so a lane at (x, 9) sends the car toward (x,
			// -9).
			lightingCarController.SetRoute( new Vector2(roadLineController.CachedTransform.position.x, -roadLineController.CachedTransform.position.y) );

			var lightingCarReadyEvent = new LightingCarReadyEvent();
			lightingCarReadyEvent.CurrentRoadObjectController = lightingCarController;

			EventDispatcher.Instance.Raise(lightingCarReadyEvent);

			//дать задержку для тропеев
			var  trophySpawner = CurrentStreetController.GetSpawnerByType(RoadObjectType.TrophyPack);

			trophySpawner.PauseSpawn(3);

			return true;
		}

		return false;
	}
    
    public override float ResetSpawnDelay()
	{
        // The cast makes the division floating point. Mathf.Lerp clamps its factor to 0..1, so
        // coeff runs from 1.0 at complexity 0 down to 0.6 at maximum. For example, complexity 3 of
        // max 5 gives 1 - 0.4 * 0.6 = 0.76.
        float coeff = Mathf.Lerp(1.0f, 0.6f, (float)IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.Complexity / IWService<ConfigService, RRConfig>.Instance.Manager.MaxOrderComplexity);
        
		CurrentSpawnTime = 0;
		TargetSpawnTime = Random.Range(spawnDelayRange.x, spawnDelayRange.y) * coeff;

		return TargetSpawnTime;
	}

	public override RoadLineController GetNextRoadLine()
	{
		// This filter uses IsFree, while the base filter uses IsBusy. With no matching lane,
		// Random.Range(0, 0) gives 0 and ElementAtOrDefault returns null, which SpawnAt treats as
		// no spawn.
		var roadLines = CurrentStreetController.RoadLineControllers.Where( x => x.IsBlocked == false && x.IsFree == true);
		int randomRoadLineIndex = Random.Range(0, roadLines.Count());

		RoadLineController roadLineController = roadLines.ElementAtOrDefault(randomRoadLineIndex);

		return roadLineController;
	}
}
