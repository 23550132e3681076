/// <summary>
/// An IWUIWindowView subtype with no members beyond its base class.
/// </summary>
public class UIMainPanelView : IWUIWindowView
{
}
