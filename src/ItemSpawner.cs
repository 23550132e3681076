/*
 * Spawns a pepper item container at a fixed inspector position on each RoadObjectSpawner timer
 * tick, but only while the game session is running. The item type field is private and never
 * reassigned, so every container is initialised as Pepper.
 */
using UnityEngine;

public class ItemSpawner : RoadObjectSpawner
{
    [SerializeField]
    private Vector2 spawnDelayRange = default(Vector2);

    [SerializeField]
    private Vector2 spawnPosition = default(Vector2);

    private ConsumableItemType itemType = ConsumableItemType.Pepper;

    public override bool SpawnRandom()
    {
        ResetSpawnDelay();

        if(IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentState == GameSessionState.Running)
        {
            ItemContainerController itemContainerController = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<ItemContainerController>("item.container.pepper.controller", true);

            itemContainerController.CachedTransform.position = spawnPosition;
            itemContainerController.Init(itemType);
        }

        // Returns true even when the session is not running and nothing was created.
        return true;
    }

    public override bool SpawnAt(RoadLineController roadLineController)
    {
        // The lane is ignored, and the spawn always goes to spawnPosition.
        return SpawnRandom();
    }

    public override float ResetSpawnDelay()
    {
        CurrentSpawnTime = 0;
        TargetSpawnTime = Random.Range(spawnDelayRange.x, spawnDelayRange.y);

        return TargetSpawnTime;
    }
}
