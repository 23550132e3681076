/// <summary>
/// Declares trophy lookups, by current street number or by trophy group.
/// </summary>
public interface ITrophyManager
{
    Trophy GetNextTrophy(int currentStreet);

    Trophy GetTrophyByGroup(TrophyGroupType trophyGroupType);
}
