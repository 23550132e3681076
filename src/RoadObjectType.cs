// Same numbers as RoadObject.ObjectType: spawners write 1 for cars and 2 for trophies.
public enum RoadObjectType
{
    Car = 1,
    Trophy = 2,
    TrophyPack = 3
}
