/*
 * Spawns traffic cars into random lanes that are neither blocked nor busy. Both the spawn delay
 * and the car speed are scaled by the current order's complexity and by how many streets the order
 * has covered. Each successful spawn creates the pooled car the car manager picks for the current
 * street count. In one spawn of three it also asks the street's Trophy spawner to spawn.
 * ForceSpawCar places a given car with a caller-built RoadObject, and LightingCarSpawner reuses
 * GetTargetSpeed.
 */
using UnityEngine;

public class TrafficSpawner : RoadObjectSpawner
{
    /// <summary>
    /// Caps the street count in GetAdditionalCoeff and is the exclusive upper bound of the speed
    /// variation percentage in GetTargetSpeed.
    /// </summary>
    public const int CarTimeToLeaveScreenVarRPC = 30;
    public const float CarTimeToLeaveScreen = 1.8f;

	private float currentSpawnDelay = 1.2f;

	public override bool SpawnRandom()
	{
		RoadLineController roadLine = GetNextRoadLine();

		return SpawnAt(roadLine);
	}

	public override bool SpawnAt(RoadLineController roadLineController)
	{
		if(roadLineController != null)
		{
			Car currentCar = IWService<CarService, ICarManager>.Instance.Manager.GetNextCar(IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.CurrentStreetsAmount);
			CarController carController = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<CarController>(currentCar.ResourceUid, true);

			RoadObject roadObject = new RoadObject();
			roadObject.MaxSpeed = GetTargetSpeed();
			roadObject.Speed = roadObject.MaxSpeed;
			roadObject.ObjectType = (int)RoadObjectType.Car;
			roadObject.Acceleration = 10;

			carController.Init(currentCar, roadObject);

			carController.CachedTransform.SetParent(roadLineController.CachedTransform);
			carController.CachedTransform.position = roadLineController.CachedTransform.position;

			// The route target mirrors the lane's y, so a lane at (x, 9) sends the car toward (x,
			// -9).
			carController.SetRoute( new Vector2(roadLineController.CachedTransform.position.x, -roadLineController.CachedTransform.position.y) );

			//спавн троефа
			if(Random.Range(0, 3) == 2)
			{
				// Reached only when Random.Range(0, 3), which yields 0, 1 or 2, returns 2: one
				// spawn in three on average.
				var  trophySpawner = CurrentStreetController.GetSpawnerByType(RoadObjectType.Trophy);
				trophySpawner.SpawnRandom();
			}
		
			// A null lane returns false without a reset here, but UpdateSpawner resets the delay
			// after SpawnRandom anyway.
			ResetSpawnDelay();

			return true;
		}

		return false;
	}

	/// <summary>
	/// Unlike SpawnAt, this does not reset the delay or roll for a trophy, and the caller's
	/// RoadObject sets the speed.
	/// </summary>
	public virtual CarController ForceSpawCar(Car currentCar, RoadLineController roadLineController, RoadObject roadObject)
	{
		CarController carController = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<CarController>(currentCar.ResourceUid, true);

		carController.Init(currentCar, roadObject);

		carController.CachedTransform.SetParent(roadLineController.CachedTransform);
		carController.CachedTransform.position = roadLineController.CachedTransform.position;

		carController.SetRoute( new Vector2(roadLineController.CachedTransform.position.x, -roadLineController.CachedTransform.position.y) );

		return carController;
	}

	public override float ResetSpawnDelay()
	{
		currentSpawnDelay = 1;
		
		float delay = currentSpawnDelay;

		float complexityCoeff = 1;

		// Players with fewer than 8 completed orders get 0.8 added to the coefficient, but only at
		// complexities 1 and 2.
		bool isCompletedOrdersLess = ProfileService.Current.Statistic.GetStat("orders.completed") < 8;
		float streetsCoeff = isCompletedOrdersLess ? 0.8f : 0;

		// Complexity values outside 1 to 5 keep a coefficient of 1. For example, complexity 1 for
		// a newer player gives 1.7 + 0.8 = 2.5.
		switch(IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.Complexity)
        {
			case 1:
				complexityCoeff = 1.7f + streetsCoeff;
				break;
			
			case 2:
                complexityCoeff = 1.25f + streetsCoeff;
				break;

			case 3:
				complexityCoeff = 1.05f;
				break;

			case 4:
				complexityCoeff = 0.9f;
				break;

			case 5:
				complexityCoeff = 0.82f;
				break;

			default:
				break;
		}

        int totalStreetsAmount = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.CurrentStreetsAmount;
		float additionalCoeff = GetAdditionalCoeff(totalStreetsAmount);

		TargetSpawnTime = delay * complexityCoeff;
		// Worked example: complexity 1, an experienced player and 15 streets give 1.7, minus 1.7 *
		// 0.175 = 0.2975, for a delay of 1.4025 seconds.
		TargetSpawnTime -= TargetSpawnTime * additionalCoeff;

		CurrentSpawnTime = 0;

		return TargetSpawnTime;
	}

	public float GetAdditionalCoeff(int level)
	{
		if(level > CarTimeToLeaveScreenVarRPC)
		{
			level = CarTimeToLeaveScreenVarRPC;
		}
        
        // 0.35f * level is computed in float, so nothing is truncated. Level 15 gives 0.175, and
        // 30 or more gives the cap of 0.35.
        return 0.35f * level / CarTimeToLeaveScreenVarRPC;
	}

	public virtual float GetTargetSpeed()
	{
        int speedVar = Random.Range(0, CarTimeToLeaveScreenVarRPC);
        float complexityCoeff = 1;

        // speedVar runs 0 to 29 and adds that percentage, so 10 gives 1.8 * 1.1 = 1.98 seconds.
        float timeToLeave = CarTimeToLeaveScreen + (CarTimeToLeaveScreen * (speedVar / 100f ));

		switch(IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.Complexity)
        {
			case 1:
				complexityCoeff = 1.28f;
				break;
			
			case 2:
				complexityCoeff = 1.11f;
				break;

			case 3:
				complexityCoeff = 1;
				break;

			case 4:
				complexityCoeff = 0.9f;
				break;

			case 5:
				complexityCoeff = 0.83f;
				break;

			default:
				break;
		}

        timeToLeave *= complexityCoeff;
        
        int totalStreetsAmount = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.CurrentStreetsAmount;
       
        // The street term cuts the time by at most 0.35 * 0.33, which is 11.55 percent.
        timeToLeave -= timeToLeave * GetAdditionalCoeff(totalStreetsAmount) * 0.33f;

		// A shorter time gives a higher speed. Complexity 3, speedVar 0 and 0 streets give 18 /
		// 1.8 = 10.
		float targetSpeed = 18f / timeToLeave;

		return targetSpeed;
	}
}
