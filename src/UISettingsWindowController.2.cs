public class UISettingsWindowController : IWWindowController
{
}
