/// <summary>
/// Класс модели окна UICreditsWindow.
/// </summary>
public class UICreditsWindowModel : IWWindowModel
{
}
