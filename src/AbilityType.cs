/// <summary>
/// Kinds of ability; the only member is an experience multiplier.
/// </summary>
public enum AbilityType
{
    ExperienceMultiplier
}
