/*
 * Animates a generic popup on open and close and plays a dialogue sound on open. All its tweens
 * share the gameObject id.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Класс Отображения окна UIDefaultPopupWindow.
/// </summary>
public class UIDefaultPopupWindowView : IWUIWindowView
{
    #region UI

    [SerializeField]
    private RectTransform viewAnchor;
    [SerializeField]
    private CanvasGroup viewAnchorCanvasGroup;
    /// <summary>
    /// Backdrop is a CanvasGroup, so the whole backdrop fades fully to alpha 1.
    /// </summary>
    [SerializeField]
    private CanvasGroup viewAnchorBack;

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

        var windowModel = model as UIDefaultPopupWindowModel;
    }

    public override void OnViewShow()
    {
        base.OnViewShow();
        this.ShowAnimation();
    }

    public override void OnViewClose()
    {
        base.OnViewClose();
        this.CloseAnimation();
    }

    protected virtual void ShowAnimation()
    {
        // Kills earlier tweens so a quick reopen doesn't mix with a running close.
        DOTween.Kill(gameObject, false);

        // Starting values are forced to zero before the 0.2 s tweens, so each open begins from an
        // invisible, zero-scale panel.
        this.viewAnchor.localScale = Vector3.zero;
        this.viewAnchorBack.alpha = 0F;
        this.viewAnchor.DOScale(new Vector3(1F, 1F, 1F), 0.2F).SetEase(Ease.OutBack).SetId(gameObject);
        this.viewAnchorBack.DOFade(1F, 0.2F).SetId(gameObject);

        this.viewAnchorCanvasGroup.alpha = 0F;
        this.viewAnchorCanvasGroup.DOFade(1F, 0.2F).SetEase(Ease.OutExpo).SetId(gameObject);

        IWService<NSAudioService, IWAudioManager>.Instance.Manager.PlaySound("sound.ui.dialogues", false, 0F, 0F);
    }

    protected virtual void CloseAnimation()
    {
        // No starting values are reset here, so closing runs from the current scale and alpha down
        // to zero over 0.2 s.
        DOTween.Kill(gameObject, false);

        this.viewAnchor.DOScale(new Vector3(0F, 0F, 0F), 0.2F).SetEase(Ease.InBack).SetId(gameObject);
        this.viewAnchorBack.DOFade(0F, 0.2F).SetId(gameObject);
        this.viewAnchorCanvasGroup.DOFade(0F, 0.2F).SetEase(Ease.InExpo).SetId(gameObject);
    }

    #endregion
}
