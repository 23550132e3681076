    /*
     * Shows the goal of a run: a deliver caption, the target street count, and an item icon that
     * flies from this panel's anchor into the order progress bar. ShowGoal fills the labels,
     * re-initialises the bar and hides the bar's icon and pin, then runs a timed sequence. After
     * 0.1 s the icon appears at the anchor. After 1.5 s more it returns to its own size and
     * position while the pin pops in and the panel fades. The panel deactivates 0.5 s after that,
     * at about 3.6 s.
     */
    using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIRunGoalViewController : NSUIEntityItemViewController<Order>
{
    [SerializeField]
    private TMP_Text deliverLabel;
    [SerializeField]
    private TMP_Text targetStreetsLabel;
    [SerializeField]
    private TMP_Text targetStreetsPrefixLabel;
    [SerializeField]
    private Animator deliverMessageAnimator;
    [SerializeField]
    private Animator goalMessageAnimator;
    [SerializeField]
    private CanvasGroup fade;
    [SerializeField]
    private RectTransform itemIconAnchor;

    /// <summary>
    /// The hash of the state name is computed once and reused for the three Animator.Play calls.
    /// </summary>
    int cachedShowMessageHash = Animator.StringToHash("Show");

    public override void UpdateView(Order entity)
    {
        base.UpdateView(entity);

        deliverLabel.text = IWService<LocalizationService, ILocalizationManager>.Instance
        .Manager.GetTextByUid("title.deliver.order", "no text");

        targetStreetsLabel.text = string.Format("{0}", entity.TargetStreetsAmount);

        targetStreetsPrefixLabel.text = IWService<LocalizationService, ILocalizationManager>.Instance
        .Manager.GetTextByUid("title.to", "to");
    }

    public override void InitView(Order entity)
    {
        base.InitView(entity);

        gameObject.SetActive(false);
    }

    public virtual void ShowGoal(Order order, UIOrderProgressViewController orderProgressBar)
    {
        // Passing true completes any earlier goal sequence, so its callbacks, including the
        // deactivation, run before this show re-activates the panel.
        DOTween.Kill(gameObject, true);
        UpdateView(order);
        gameObject.SetActive(true);

        fade.alpha = 1f;

        var customBar = orderProgressBar as UIOrderProgressCustomViewController;
        customBar.InitView(order);

        // The icon's size and local position are captured before it moves, so the inner sequence
        // can bring it back to exactly the place it occupies in the bar.
        var uiOrderViewItemIconTransform = customBar.ItemIcon.rectTransform;
        var uiOrderViewItemIconSize = uiOrderViewItemIconTransform.sizeDelta;
        var uiOrderViewItemIconLocalPosition = uiOrderViewItemIconTransform.localPosition;

        customBar.ItemIcon.sprite = IWService<IconService, IconManager>.Instance.Manager
        .GetSpriteById($"icon.order/item/{order.OrderItemType.ToString()}");

        uiOrderViewItemIconTransform.gameObject.SetActive(false);

        customBar.Pin.localScale = Vector3.zero;


        deliverMessageAnimator.Play(cachedShowMessageHash, 0, 0f);
        goalMessageAnimator.Play(cachedShowMessageHash, 0, 0f);

        DOTween.Kill(gameObject);
        var sequence = DOTween.Sequence();
        sequence.AppendInterval(0.1f);
        sequence.AppendCallback(()=>{
            // The anchor's world position is copied, so the icon lines up with the anchor even if
            // the two sit under different parents.
            uiOrderViewItemIconTransform.position = itemIconAnchor.position;
            uiOrderViewItemIconTransform.sizeDelta = itemIconAnchor.sizeDelta;
            uiOrderViewItemIconTransform.gameObject.SetActive(true);
            uiOrderViewItemIconTransform.GetComponent<Animator>().Play(cachedShowMessageHash, 0, 0f);
            });
        sequence.AppendInterval(1.5f);
        // Times inside the inner sequence are relative to its start. Move and resize run from 0 to
        // 1 s, the panel fade from 0.6 to 1.1 s, the pin from 0.8 to 1.3 s and the punch from 1 to
        // 1.5 s, so the inner sequence lasts 1.5 s.
        sequence.Append(DOTween.Sequence()
        .Insert(0, uiOrderViewItemIconTransform.DOSizeDelta(uiOrderViewItemIconSize, 1f).SetEase(Ease.InBack))
        .Insert(0, uiOrderViewItemIconTransform.DOLocalMove(uiOrderViewItemIconLocalPosition, 1f).SetEase(Ease.InExpo))
        .Insert(1f, uiOrderViewItemIconTransform.DOPunchScale(new Vector3(1.1f, 1.1f, 1.1f), 0.5f))
        .Insert(0.8f, customBar.Pin.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack))
        .Insert(0.6f, fade.DOFade(0,0.5f)));

        sequence.AppendInterval(0.5f);

        sequence.AppendCallback(()=>{
            gameObject.SetActive(false);
        });

        sequence.SetId(gameObject);
    }
}
