/*
 * Spawns packs of trophies scattered over the street on its own random timer, while the session is
 * running and more than five streets remain. A spawn pauses the whole street's spawning for
 * packMoveTime. It then starts a coroutine that waits spawnReadyDelay and spawns three batches on
 * consecutive frames. Each trophy gets a random grid offset whose x and y are both unused within
 * its batch, anchored to the street's first lane, and a speed from this class's GetTargetSpeed.
 * LightingCarSpawner pauses this spawner after it spawns its car.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class TrophyPackSpawner : RoadObjectSpawner
{
	public const int TrophyTimeToLeaveScreenVarRPC = 20;
	public const float TrophyTimeToLeaveScreen = 3.96f;

	[SerializeField]
	private Vector2 spawnDelayRange = default(Vector2);

	[SerializeField]
	private Vector2 spawnPackAmount = default(Vector2);

	[SerializeField]
	private float spawnReadyDelay = 1;
	/// <summary>
	/// Not serialized, so every pack pauses the street for 4 seconds.
	/// </summary>
	private float packMoveTime = 4f;

	public override bool SpawnRandom()
	{
        int leftSteets = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.TargetStreetsAmount - IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.CurrentStreetsAmount;

        if(IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentState == GameSessionState.Running && leftSteets > 5)
        {
		    // The street pause starts before the coroutine, so the spawnReadyDelay wait falls
		    // inside it.
		    CurrentStreetController.PauseSpawningForTime(packMoveTime);

            StartCoroutine(SpawnPackCoroutine());
        }

		return true;
	}

	public override bool SpawnAt(RoadLineController roadLineController)
	{
		return SpawnRandom();
	}

	public override float ResetSpawnDelay()
	{
		CurrentSpawnTime = 0;
		TargetSpawnTime = Random.Range(spawnDelayRange.x, spawnDelayRange.y);

		return TargetSpawnTime;
	}

	private IEnumerator SpawnPackCoroutine()
	{
		yield return new WaitForSeconds(spawnReadyDelay);

		// Each batch size comes from the integer thirds of spawnPackAmount, with the upper bound
		// excluded. For example, (9, 15) gives Random.Range(3, 5): 3 or 4 per batch, 9 to 12 in
		// total. Equal thirds return that value.
		SpawnPack(Random.Range((int)(spawnPackAmount.x / 3f), (int)(spawnPackAmount.y / 3f)));
		// Yielding null places each batch on a later frame than the one before it.
		yield return null;
		SpawnPack(Random.Range((int)(spawnPackAmount.x / 3f), (int)(spawnPackAmount.y / 3f)));
		yield return null;
		SpawnPack(Random.Range((int)(spawnPackAmount.x / 3f), (int)(spawnPackAmount.y / 3f)));
	}

	public virtual void SpawnPack(int amount)
	{
		// Every trophy is anchored to lane 0. Its horizontal spread comes from the random x
		// offset, not from lane choice.
		Transform roadLine = CurrentStreetController.RoadLineControllers[0].CachedTransform;

		// The lists are new for each call, so x and y uniqueness holds only within one batch.
		List<int> currentXPositions = new List<int>();
		List<int> currentYPositions = new List<int>();

		for(int i = 0; i < amount; i++)
		{
			// Integer ranges exclude the top, so x is -27 to 26 and y is 0 to 39. Dividing by 10
			// gives offsets of -2.7 to 2.6 and 0 to 3.9 above the lane's y.
			GetRandomDiscretePositionInRange(-27, 27, 0, 40, 10, currentXPositions, currentYPositions, (randomPos, posX, posY) => 
			{
				// Recording the pair first lets the next iteration's search exclude it.
				currentXPositions.Add(posX);
				currentYPositions.Add(posY);
				Vector3 randomPositionOnRoadLine = new Vector3(randomPos.x, randomPos.y + roadLine.position.y, 0);
				CoreObjectController coreObjectController = CreateObjectAt(randomPositionOnRoadLine, roadLine);

				foreach(var container in coreObjectController.CachedRenderersContainers)
				{
					// The raw grid y (0 to 39) becomes the layer order offset.
					container.LayerOrderOffset = posY;
				}
			});
		}
	}

	private void GetRandomDiscretePositionInRange( int fromX, int toX, int fromY, int toY, float range, List<int> currentXPositions, List<int> currentYPositions, System.Action<Vector3, int, int> onGenerate )
	{
		int x = Random.Range(fromX, toX);
		int y = Random.Range(fromY, toY);

		// A candidate is used only if both its x and its y are new. Otherwise the method retries
		// with a fresh pair. Only 40 distinct y values exist, so a batch can place at most 40
		// trophies.
		if(currentXPositions.Contains(x) == false && currentYPositions.Contains(y) == false)
		{
			// z falls as y rises. For example, grid (15, 20) gives (1.5, 2.0, 0.2).
			Vector3 randomPosition = new Vector3( x / range, y / range, 0.4f - (y/100f));

			if(onGenerate != null)
			{
				onGenerate(randomPosition, x, y);
			}
		}
		else
		{
			GetRandomDiscretePositionInRange(fromX, toX, fromY, toY, range, currentXPositions, currentYPositions, onGenerate);
		}
	}

	public override RoadLineController GetNextRoadLine()
	{
		// Filters only on IsBusy, so blocked lanes may be chosen. With no match it returns null.
		var roadLines = CurrentStreetController.RoadLineControllers.Where( x => x.IsBusy == false );
		int randomRoadLineIndex = Random.Range(0, roadLines.Count());

		RoadLineController roadLineController = roadLines.ElementAtOrDefault(randomRoadLineIndex);

		return roadLineController;
	}

	public virtual CoreObjectController CreateObjectAt(Vector3 posititon, Transform anchor)
	{
		Trophy trophy = IWService<TrophyService, ITrophyManager>.Instance.Manager.GetNextTrophy(IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.CurrentStreetsAmount);

		RoadObjectController roadObjectController = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<RoadObjectController>(trophy.ResourceUid, true);
		TrophyController trophyController = roadObjectController as TrophyController;

        RoadObject roadObject = new RoadObject();

        roadObject.MaxSpeed = GetTargetSpeed();
		roadObject.Speed = roadObject.MaxSpeed;
		roadObject.ObjectType = (int)RoadObjectType.Trophy;

		trophyController.Init(trophy, roadObject);

		roadObjectController.CachedTransform.SetParent(anchor.transform);
		roadObjectController.CachedTransform.position = posititon;

		// The trophy keeps its own x and heads toward the mirror of the anchor lane's y.
		roadObjectController.SetRoute( new Vector2(posititon.x,  -anchor.transform.position.y) );

		return roadObjectController;
	}

	protected virtual float GetTargetSpeed()
	{
        int speedVar = Random.Range(0, TrophyTimeToLeaveScreenVarRPC);
        // speedVar 0 to 19 stretches 3.96 seconds up to 4.7124. The speed therefore runs from 18 /
        // 3.96, about 4.55, down to about 3.82.
        float timeToLeave = TrophyTimeToLeaveScreen + (TrophyTimeToLeaveScreen * (speedVar / 100f ));
        
		float targetSpeed = 18f / timeToLeave;

		return targetSpeed;
	}
}
