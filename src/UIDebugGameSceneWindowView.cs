using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Класс Отображения окна UIDebugGameSceneWindow.
/// </summary>
public class UIDebugGameSceneWindowView : IWUIWindowView
{
    #region UI

    [SerializeField]
    private Text slowScaleLabel;

    #endregion

    #region Methods

    /// <summary>
    /// Обновление визуальной части.
    /// </summary>
    /// <param name="model">Модель для обновления.</param>
    public override void UpdateView(IWWindowModel model)
    {
        base.UpdateView(model);

        var windowModel = model as UIDebugGameSceneWindowModel;
        // Shows the scale as a rounded percentage. For example, 0.6 gives 60%.
        this.slowScaleLabel.text = string.Format("{0}%", Mathf.RoundToInt(windowModel.SlowScaleCoef * 100F));
    }

    #endregion
}
