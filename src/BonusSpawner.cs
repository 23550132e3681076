/*
 * Spawns one bonus container at a fixed inspector position each time the RoadObjectSpawner timer
 * fires. It skips the spawn when the session manager reports an active bonus. Otherwise it creates
 * a pooled container only while the session is running and more than six streets remain in the
 * current order. The container's duration is looked up by bonus type before it is placed.
 */
using UnityEngine;

public class BonusSpawner : RoadObjectSpawner
{
    [SerializeField]
    private Vector2 spawnDelayRange = default(Vector2);

    [SerializeField]
    private Vector2 spawnPosition = default(Vector2);

    public override bool SpawnRandom()
    {
        // The delay is rerolled before either early exit, so a direct SpawnAt call also restarts
        // the timer.
        ResetSpawnDelay();

        if(IWService<GameSessionService, GameSessionController>.Instance.Manager.IsAnyBonusActive())
        {
            return false;
        }

        // Streets left is target minus current. For example, target 20 and current 15 gives 5,
        // which fails the greater-than-6 test below.
        int leftSteets = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.TargetStreetsAmount - IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.CurrentStreetsAmount;

        if(IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentState == GameSessionState.Running && leftSteets > 6)
        {
            Bonus bonus = IWService<BonusService, IBonusStorageManager>.Instance.Manager.GetNextBonus();

            bonus.Duration = IWService<BonusService, IBonusStorageManager>.Instance.Manager.GetBonusDuration(bonus.BonusType);

            BonusContainerController bonusContainerController = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<BonusContainerController>(bonus.ResourceUid, true);

            bonusContainerController.CachedTransform.position = spawnPosition;
            bonusContainerController.Init(bonus);
        }

        // Returns true whenever the active-bonus check passed, even if the running or streets test
        // stopped creation.
        return true;
    }

    public override bool SpawnAt(RoadLineController roadLineController)
    {
        return SpawnRandom();
    }

    public override float ResetSpawnDelay()
    {
        CurrentSpawnTime = 0;
        // Float Random.Range includes both ends, so a range of (8, 12) can give exactly 8 or 12.
        TargetSpawnTime = Random.Range(spawnDelayRange.x, spawnDelayRange.y);

        return TargetSpawnTime;
    }
}
