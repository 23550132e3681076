/// <summary>
/// Spawns road objects of one type for a street controller, with pausable spawning.
/// </summary>
public interface IRoadObjectSpawner
{
    RoadObjectType SpawnRoadObjectType { get; }

    void Init(StreetController streetController);

    void StartSpawning();

    bool SpawnRandom();

    void PauseSpawn(float delay);
}
