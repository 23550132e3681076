/*
 * Fades a full-screen layer in when the reward window opens and out when it closes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Класс Отображения окна UIDeliveredRewardWindow.
/// </summary>
public class UIDeliveredRewardWindowView : IWUIWindowView
{
    #region Ui

    [SerializeField]
    private CanvasGroup fadeLayer;

    #endregion

    #region Events

    #endregion

    #region Methods

    /// <summary>
    /// Обновление визуальной части.
    /// </summary>
    /// <param name="model">Модель для обновления.</param>
    public override void UpdateView(IWWindowModel model)
    {
        base.UpdateView(model);

        var windowModel = model as UIDeliveredRewardWindowModel;
    }

    public override void OnViewShow()
    {
        base.OnViewShow();
        // Fades over 0.5 s from the layer's current alpha, whatever it is when the window opens.
        this.fadeLayer.DOFade(1F, 0.5F);
    }

    public override void OnViewClose()
    {
        base.OnViewClose();
        this.fadeLayer.DOFade(0F, 0.5F);
    }

    #endregion
}
