using UnityEngine;

/// <summary>
/// Класс контроллера UIDeliveredRewardWindow.
/// </summary>
public class UIDeliveredRewardWindowController : IWWindowController
{
    #region Events

    #endregion

    #region Fields

    #endregion

    #region Properties

    #endregion

    #region Methods

    /// <summary>
    /// Создает модель окна UIDeliveredRewardWindow.
    /// </summary>
    /// <returns>Возвращает экземпляр созданной модели (UIDeliveredRewardWindowModel).</returns>
    public override IWWindowModel CreateModel()
    {
        // Creates the empty model the delivered reward window requires.
        var model = new UIDeliveredRewardWindowModel();
        return model;
    }

    public override void UpdateWindow(IWUIWindow window)
    {
        base.UpdateWindow(window);
    }


    #endregion
}
