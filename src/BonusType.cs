/// <summary>
/// Kinds of bonus that the bonus storage looks items and durations up by.
/// </summary>
public enum BonusType
{
    Taxi,
    Carnival,
    Crosswalk,
    Hotdog,
    RoadRepair,
    Robot
}
