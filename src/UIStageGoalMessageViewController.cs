/*
 * Shows a bubble that borrows an order progress view, reparenting it under its own anchor, and
 * hands the view back to its previous parent on hide or disable. The original parent is recorded
 * on each show. On hide, the view glides from where it was shown to its parent's origin over one
 * second.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class UIStageGoalMessageViewController : UIBubbleUnitMassageViewController
{
    [SerializeField]
    private Transform orderProgressAnchor;

    private Transform orderProgressView;

    [SerializeField]
    private Transform orderProgressParent;


    public virtual void ShowBubble(BubbleData bubbleData, Transform targetTransform, Order entity, Transform orderProgressView)
    {
        ShowBubble(bubbleData, targetTransform, false);

        this.orderProgressView = orderProgressView;
        orderProgressParent = orderProgressView.parent;

        // The parent is captured before this reparenting, so the stored parent is the view's home
        // and not the anchor.
        orderProgressView.SetParent(orderProgressAnchor);
        orderProgressView.localPosition = Vector2.zero;
        orderProgressView.localScale = Vector3.one;
    }

    public override void HideBubble()
    {
        orderProgressView.SetParent(orderProgressParent);
        orderProgressView.localScale = Vector3.one;
        orderProgressView.DOKill();
        orderProgressView.DOLocalMove(Vector3.zero, 1f).SetEase(Ease.OutExpo)
        .SetId(orderProgressView);

        base.HideBubble();
    }

    protected virtual void OnDisable()
    {
        // Covers a disable that happens while the view is still under the anchor: the view is
        // returned and snapped to its parent's origin without a tween.
        if (orderProgressView != null && orderProgressView.parent != orderProgressParent)
        {
            orderProgressView.SetParent(orderProgressParent);
            orderProgressView.localScale = Vector3.one;
            orderProgressView.localPosition = Vector3.zero;
        }
    }
}
