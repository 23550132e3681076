/*
 * Animates a dialog window in and out with DOTween. On show, the anchor pops from zero scale to
 * full size, its backdrop fades to half opacity and its content fades in; on close, all three run
 * back to zero. Every tween is tagged with this gameObject, so either handler can stop the other's
 * tweens first.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class UIDialogWindowView : IWUIWindowView
{
    #region Variables

    [SerializeField] private RectTransform viewAnchor;
    [SerializeField] private CanvasGroup viewAnchorCanvasGroup;
    [SerializeField] private Image viewAnchorBack;
    
    #endregion
    #region Handlers

    public override void OnViewShow()
    {
        base.OnViewShow();
        
        // Stops any show or close tweens still running on this object, so a window reopened
        // mid-close does not have two tweens fighting over scale and alpha.
        DOTween.Kill(gameObject);
        
        viewAnchor.localScale = Vector3.zero;
        // Only the alpha is reset; the backdrop keeps its editor-set RGB, and the fade below takes
        // it from 0 to 0.5 in 0.2 seconds.
        viewAnchorBack.color = new Color(viewAnchorBack.color.r, viewAnchorBack.color.g, viewAnchorBack.color.b, 0.0f);
        viewAnchor.DOScale (new Vector3 (1.0f, 1.0f, 1.0f), 0.2f).SetEase (Ease.OutBack).SetId(this.gameObject);
        viewAnchorBack.DOFade(0.5f, 0.2f).SetId(this.gameObject);
        
        viewAnchorCanvasGroup.alpha = 0.0f;
        viewAnchorCanvasGroup.DOFade(1.0f, 0.2f).SetEase(Ease.OutExpo).SetId(this.gameObject);
    }
    
    public override void OnViewClose()
    {
        base.OnViewClose();
        
        DOTween.Kill(gameObject);
        
        viewAnchor.DOScale(new Vector3 (0.0f, 0.0f, 0.0f), 0.2f).SetEase (Ease.InBack).SetId(this.gameObject);
        viewAnchorBack.DOFade(0.0f, 0.2f).SetId(this.gameObject);
        
        viewAnchorCanvasGroup.DOFade(0.0f, 0.2f).SetEase(Ease.InExpo).SetId(this.gameObject);
    }
    
    #endregion
}
