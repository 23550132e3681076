/// <summary>
/// Kinds of reward message; Default is the only one declared.
/// </summary>
public enum RewardMessageType
{
    Default
}
