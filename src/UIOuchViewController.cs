/*
 * Shows a short text message at a world point projected into the canvas, then plays a 0.7 s pop:
 * the text scales up, rises and fades in, then grows slightly while it fades out. Nothing here
 * deactivates the object; the animation only leaves it transparent.
 */
using DG.Tweening;
using UnityEngine;
using TMPro;

public class UIOuchViewController : NSUIEntityItemViewController<string>
{

    [SerializeField]
    private Transform viewAnchor;
    [SerializeField]
    private Canvas rootCanvas;
    [SerializeField]
    private CanvasGroup canvasGroup;
    [SerializeField]
    private TMP_Text messageLabel;

    public override void UpdateView(string entity)
    {
        base.UpdateView(entity);
        messageLabel.text = entity;
    }

    public virtual void ShowMessage(string message, Vector3 worldPosition)
    {
        UpdateView(message);
        gameObject.SetActive(true);

        var uiPos = rootCanvas.GetComponent<RectTransform>().WorldToCanvasPosition(Camera.main, worldPosition);
        CachedTransform.localPosition = uiPos;

        // Killing by id before building the new sequence makes repeated messages restart the
        // animation instead of stacking.
        DOTween.Kill(gameObject);

        var sequence = DOTween.Sequence();

        CachedTransform.localScale = Vector3.zero;
        sequence.Insert(0, CachedTransform.DOScale(1.5f, 0.3f).SetEase(Ease.OutCubic));

        viewAnchor.localPosition = Vector3.zero;
        sequence.Insert(0, viewAnchor.DOLocalMoveY(100f, 0.6f).SetEase(Ease.OutCubic));

        canvasGroup.alpha = 0;
        sequence.Insert(0, canvasGroup.DOFade(1, 0.1f));

        // From 0.3 s the scale eases from 1.5 down to 1.2 over 0.4 s, while alpha falls to zero in
        // 0.2 s, so the text has vanished by 0.5 s while it is still shrinking.
        sequence.Insert(0.3f, CachedTransform.DOScale(1.2f, 0.4f).SetEase(Ease.Linear));
        sequence.Insert(0.3f, canvasGroup.DOFade(0, 0.2f).SetEase(Ease.OutCubic));
        sequence.SetId(gameObject);
    }
}
