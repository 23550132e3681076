/// <summary>
/// Lists five trophy groups: Cat, Dog, Parrot, Pig and Croc.
/// </summary>
public enum TrophyGroupType
{
    Cat,
    Dog,
    Parrot,
    Pig,
    Croc
}
