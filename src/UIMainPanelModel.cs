/// <summary>
/// An IWWindowModel subtype that adds no members of its own.
/// </summary>
public class UIMainPanelModel : IWWindowModel
{
}
