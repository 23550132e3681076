/*
 * Base MonoBehaviour for road object spawners: each frame Update calls UpdateSpawner.
 * UpdateSpawner first runs down any pause set by PauseSpawn, then advances the spawn timer and
 * calls SpawnRandom and ResetSpawnDelay when the timer reaches its target. Subclasses override
 * SpawnRandom, SpawnAt, ResetSpawnDelay and sometimes GetNextRoadLine, and the base spawn methods
 * do nothing. Init or the CurrentStreetController setter must supply the street before Update
 * runs, because UpdateSpawner reads it first.
 */
using UnityEngine;
using System.Linq;

public class RoadObjectSpawner : MonoBehaviour, IRoadObjectSpawner
{
	[SerializeField]
	private RoadObjectType spawnRoadObjectType;

	[SerializeField]
	private float currentSpawnTime = 0;
	[SerializeField]
	private float targetSpawnTime;

	[SerializeField]
	private float currentPauseSpawnTime;
	[SerializeField]
	private float targetPauseSpawnTime;

	[SerializeField]
	private bool isForcePaused;
	[SerializeField]
	private StreetController currentStreetController;

    protected virtual void Update()
	{
        UpdateSpawner();
	}

	public virtual bool SpawnRandom()
	{
		return false;
	}

	public virtual bool SpawnAt(RoadLineController roadLineController)
	{
		return false;
	}

	public virtual void Init(StreetController streetController)
	{
		currentStreetController = streetController;
	}

	public void StartSpawning()
	{
		// This only sets the delay; the timer itself advances in Update.
		ResetSpawnDelay();
	}

	public virtual RoadLineController GetNextRoadLine()
	{
		// Integer Random.Range excludes its upper bound, so the index stays within the filtered
		// count. With no lanes it yields 0, and ElementAtOrDefault returns null.
		var roadLines = CurrentStreetController.RoadLineControllers.Where( x => x.IsBlocked == false && x.IsBusy == false );
		int randomRoadLineIndex = Random.Range(0, roadLines.Count());

		RoadLineController roadLineController = roadLines.ElementAtOrDefault(randomRoadLineIndex);

		return roadLineController;
	}

	public virtual StreetController CurrentStreetController
	{
		set{ currentStreetController = value; }
		get { return currentStreetController; }
	}

	public virtual RoadObjectType SpawnRoadObjectType
	{
		set { spawnRoadObjectType = value; }
		get { return spawnRoadObjectType; }
	}

	public virtual void PauseSpawn(float delay)
	{
		targetPauseSpawnTime = delay;
		currentPauseSpawnTime = 0;

		// The flag is informational. Spawning is actually held back by the pause timer comparison
		// in UpdateSpawner.
		IsSpawnPaused = true;
	}

	public virtual float ResetSpawnDelay()
	{
		return 0;
	}

	public virtual void UpdateSpawner()
	{
		if(CurrentStreetController.IsCanSpawn() == false)
		{
			return;
		}

		// The spawn timer does not advance while paused, so after PauseSpawn(3) the remaining
		// spawn delay resumes roughly 3 seconds later.
		if(currentPauseSpawnTime < targetPauseSpawnTime)
		{
			currentPauseSpawnTime += Time.deltaTime;

			if(currentPauseSpawnTime >= targetPauseSpawnTime)
			{
				IsSpawnPaused = false;
			}
			
			return;
		}

		// If ResetSpawnDelay does not zero CurrentSpawnTime, the timer stays at or past its target
		// and this branch never fires again.
		if(currentSpawnTime < targetSpawnTime)
		{
			currentSpawnTime += Time.deltaTime;
			if(currentSpawnTime >= targetSpawnTime)
			{
				SpawnRandom();
				// Several SpawnRandom overrides also reset the delay, so this call rerolls again
				// and its value is the one that counts.
				ResetSpawnDelay();
			}
		}
	}

	public virtual float CurrentSpawnTime
	{
		set{ currentSpawnTime = value; }
		get{ return currentSpawnTime; }
	}

	public virtual float TargetSpawnTime
	{
		set{ targetSpawnTime = value; }
		get{ return targetSpawnTime; }
	}

	public virtual float CurrentPauseSpawnTime
	{
		set{ currentPauseSpawnTime = value; }
		get{ return currentPauseSpawnTime; }
	}

	public virtual float TargetPauseSpawnTime
	{
		set{ targetPauseSpawnTime = value; }
		get{ return targetPauseSpawnTime; }
	}

	public virtual bool IsSpawnPaused
	{
		set{ isForcePaused = value; }
		get{ return isForcePaused; }
	}
}
