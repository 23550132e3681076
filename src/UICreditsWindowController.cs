/// <summary>
/// Класс контроллера окна Credits.
/// </summary>
public class UICreditsWindowController : IWWindowController
{
    #region Methods

    /// <summary>
    /// Создает модель окна UICreditsWindow.
    /// </summary>
    /// <returns>Возвращает экземпляр созданной модели (UICreditsWindowModel).</returns>
    public override IWWindowModel CreateModel()
    {
        // Creates the empty model the credits window requires.
        var model = new UICreditsWindowModel();
        return model;
    }

    public override void UpdateWindow(IWUIWindow window)
    {
        base.UpdateWindow(window);
    }

    #endregion
}
