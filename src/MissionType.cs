/// <summary>
/// Mission kinds; this enum declares no members.
/// </summary>
public enum MissionType
{
}
