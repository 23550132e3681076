/*
 * Debug controller that steps the global time scale through a fixed cycle. It shows the current
 * scale on the window.
 */
using UnityEngine;

/// <summary>
/// Класс контроллера окна DebugGameScene.
/// </summary>
public class UIDebugGameSceneWindowController : IWWindowController
{
    #region Properties

    private float currentSlowValue = 1F;

    #endregion

    #region Methods

    /// <summary>
    /// Создает модель окна UIDebugGameSceneWindow.
    /// </summary>
    /// <returns>Возвращает экземпляр созданной модели (UIDebugGameSceneWindowModel).</returns>
    public override IWWindowModel CreateModel()
    {
        return new UIDebugGameSceneWindowModel()
        { 
            SlowScaleCoef = 1F,
        };
    }

    public override void UpdateWindow(IWUIWindow window)
    {
        base.UpdateWindow(window);
    }

    public virtual void OnSlowButtonEvent()
    {
        var windowModel = this.Model as UIDebugGameSceneWindowModel;
        // Starting from 1: 1.2 exceeds 1.1 and wraps to 0, then 0.2, 0.4 and so on up to about
        // 1.0, then wraps again; a value of 0 pauses game time.
        windowModel.SlowScaleCoef += 0.2F;

        if (windowModel.SlowScaleCoef > 1.1F)
            windowModel.SlowScaleCoef = 0F;

        windowModel.SlowScaleCoef = Mathf.Clamp01(windowModel.SlowScaleCoef);

        Time.timeScale = windowModel.SlowScaleCoef;
        // Refreshes the window so the view's label shows the new percentage.
        this.UpdateWindow(this.Window);
    }

    #endregion
}
