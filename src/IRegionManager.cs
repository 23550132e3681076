/// <summary>
/// Region interface with no members declared.
/// </summary>
public interface IRegionManager
{
}
