using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Класс Отображения окна UICreditsWindow.
/// </summary>
public class UICreditsWindowView : UIDialogWindowView
{
    #region Methods

    /// <summary>
    /// Обновление визуальной части.
    /// </summary>
    /// <param name="model">Модель для обновления.</param>
    public override void UpdateView(IWWindowModel model)
    {
        // Show and close behaviour comes from UIDialogWindowView. This override adds nothing.
        base.UpdateView(model);

        var windowModel = model as UICreditsWindowModel;
    }

    #endregion
}
