/// <summary>
/// EventDispatcher runs higher values first, so High listeners run before Normal, and Normal before
/// Low.
/// </summary>
public enum ListnerPriority
{
    Low,
    Normal,
    High
}
