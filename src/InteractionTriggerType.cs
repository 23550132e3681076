/// <summary>
/// Kinds of interaction trigger on units, cars, road regions, puddles and trophies.
/// </summary>
public enum InteractionTriggerType
{
    UnitBody,
    UnitTrophyCatcher,
    CarFront,
    CarBack,
    CarViewRegion,
    CarSmallViewRegion,
    CarRoadViewRegion,
    CrosswalkRegion,
    TaxiRegion,
    Puddle,
    Trophy
}
