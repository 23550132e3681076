/*
 * Animates the config window in and out. Every tween shares the gameObject id, so one Kill cancels
 * all of them before a new animation starts.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Класс Отображения окна UIConfigWindow.
/// </summary>
public class UIConfigWindowView : IWUIWindowView
{
    #region Ui

    [SerializeField]
    private RectTransform viewAnchor;
    /// <summary>
    /// Fades the window's content as a group, apart from the scaled panel and the backdrop.
    /// </summary>
    [SerializeField]
    private CanvasGroup viewAnchorCanvasGroup;
    /// <summary>
    /// Dimming backdrop; only its alpha is animated, and its RGB is kept.
    /// </summary>
    [SerializeField]
    private Image viewAnchorBack;

    #endregion

    #region Methods

    /// <summary>
    /// Обновление визуальной части.
    /// </summary>
    /// <param name="model">Модель для обновления.</param>
    public override void UpdateView(IWWindowModel model)
    {
        base.UpdateView(model);

        var windowModel = model as UIConfigWindowModel;
    }



    public override void OnViewShow()
    {
        base.OnViewShow();

        // Cancels any unfinished close animation so it can't fight the opening tweens.
        DOTween.Kill(gameObject, false);

        // The panel scales from 0 to 1 with an overshoot ease while the backdrop goes from alpha 0
        // to 0.5, both over 0.2 s.
        viewAnchor.localScale = Vector3.zero;
        viewAnchorBack.color = new Color(viewAnchorBack.color.r, viewAnchorBack.color.g, viewAnchorBack.color.b, 0F);
        viewAnchor.DOScale(new Vector3(1F, 1F, 1F), 0.2F).SetEase(Ease.OutBack).SetId(gameObject);
        viewAnchorBack.DOFade(0.5F, 0.2F).SetId(gameObject);

        viewAnchorCanvasGroup.alpha = 0F;
        viewAnchorCanvasGroup.DOFade(1F, 0.2F).SetEase(Ease.OutExpo).SetId(gameObject);
    }

    public override void OnViewClose()
    {
        base.OnViewClose();
        // Reverses the show animation over 0.2 s, from whatever state the interrupted tweens left
        // behind.
        DOTween.Kill(gameObject, false);

        viewAnchor.DOScale(new Vector3(0F, 0F, 0F), 0.2F).SetEase(Ease.InBack).SetId(gameObject);
        viewAnchorBack.DOFade(0F, 0.2F).SetId(gameObject);
        viewAnchorCanvasGroup.DOFade(0F, 0.2F).SetEase(Ease.InExpo).SetId(gameObject);
    }

    #endregion
}
