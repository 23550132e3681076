/*
 * Animates the revive window. On show it hides the buttons, the label and the medkit panel. When
 * the controller reports the ambulance, it places the path anchors above the ambulance's canvas
 * position. It then flies both buttons along those paths and bounces the medkit panel in.
 * Countdown callbacks reveal one number transform with a scale punch, and a revive fires the
 * animator's Close trigger. On close the buttons slide to their mirrored x, the medkit panel drops
 * 200 units and the numbers fade out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIReviveDefaultWindowView : IWUIWindowView
{
    [SerializeField] Canvas currentCanvas;
    [SerializeField] Animator viewAnimator;
    [SerializeField] RectTransform reviveButtonAnimator;
    [SerializeField] RectTransform reviveFreeButtonAnimator;

    [SerializeField] Transform flyButtonPath;
    [SerializeField] Transform dropButtonPath;
    [SerializeField] RectTransform medKitPanelAnchor;

    /// <summary>
    /// Indexed by cooldown minus one, so it needs at least five entries, with entry 0 meaning 1 and
    /// entry 4 meaning 5.
    /// </summary>
    [SerializeField] List<Transform> numberViews;

    [SerializeField] CanvasGroup numberViewsGroup;
    [SerializeField] Text reviveCooldownLabel;

    Vector2 targetMedkitPosition;
    Vector2 startMedkitPosition;

    Vector2 defaultReviveButtonPosition;
    Vector2 defaultReviveFreeButtonPosition;

    public override void InitView(IWWindowModel model)
    {
        base.InitView(model);

        // Captured in InitView before any animation moves these transforms, so later resets return
        // them to their designed layout positions.
        targetMedkitPosition = medKitPanelAnchor.anchoredPosition;
        startMedkitPosition = new Vector2(targetMedkitPosition.x, targetMedkitPosition.y);

        defaultReviveButtonPosition = reviveButtonAnimator.anchoredPosition;
        defaultReviveFreeButtonPosition = reviveFreeButtonAnimator.anchoredPosition;

        foreach (var number in numberViews)
            number.gameObject.SetActive(false);
    }

    public override void UpdateView(IWWindowModel model)
    {
        base.UpdateView(model);

        UIReviveDefaultWindowModel reviveDefaultWindowModel = model as UIReviveDefaultWindowModel;

        foreach (var number in numberViews)
            number.gameObject.SetActive(false);
    }

    public override void OnModelCreated(IWWindowModel model)
    {
        base.OnModelCreated(model);

        UIReviveDefaultWindowModel reviveDefaultWindowModel = model as UIReviveDefaultWindowModel;

        reviveDefaultWindowModel.OnReviveCooldownUpdateEvent += OnReviveCooldownUpdateEventHandler;
        reviveDefaultWindowModel.OnDropButtonsEvent += OnDropButtonsEventHandler;
        reviveDefaultWindowModel.OnUnitReviveEvent += OnUnitReviveEventHandler;
    }

    protected virtual void OnUnitReviveEventHandler()
    {
        viewAnimator.SetTrigger("Close");
    }

    protected virtual void OnReviveCooldownUpdateEventHandler(int cooldown)
    {
        // Only 1 to 5 are shown. The controller reports 5 down to 0, so 0 is ignored. The clamp
        // keeps the index within 0..4, for example cooldown 3 gives index 2.
        if (cooldown > 5 || cooldown <= 0)
            return;

        foreach(var number in numberViews)
            number.gameObject.SetActive(false);

        int index = Mathf.Clamp(cooldown - 1, 0, 4);

        Transform nextNumber = numberViews[index];
        nextNumber.gameObject.SetActive(true);
        // The number starts at 2.5x scale, shrinks to 1 in 0.2 s, then gets a short 0.1 s punch.
        nextNumber.localScale = new Vector3(2.5f, 2.5f, 1f);


        var punchNumberSequence = DOTween.Sequence();

        punchNumberSequence.Append(nextNumber.DOScale(Vector3.one, 0.2f))
                           .Append(nextNumber.DOPunchScale(new Vector3(0.2f, 0.2f, 0f), 0.1f, 10, 1));
    }

    protected virtual void OnDropButtonsEventHandler(Transform ambulanceTransform)
    {
        // Converts the ambulance's world position into canvas space through the main camera. Both
        // path roots are then placed 3 units above it.
        Vector3 ambulancePosition = currentCanvas.GetComponent<RectTransform>().WorldToCanvasPosition(Camera.main, ambulanceTransform.position);

        dropButtonPath.transform.position = new Vector3(ambulancePosition.x, ambulancePosition.y + 3f, 0f);
        flyButtonPath.transform.position = new Vector3(ambulancePosition.x, ambulancePosition.y + 3f, 0f);

        // The buttons are restored first because DropButton uses each button's current position as
        // its landing point. A previous OnViewClose left them at mirrored x.
        reviveButtonAnimator.anchoredPosition = defaultReviveButtonPosition;
        reviveFreeButtonAnimator.anchoredPosition = defaultReviveFreeButtonPosition;

        reviveButtonAnimator.gameObject.SetActive(true);
        reviveFreeButtonAnimator.gameObject.SetActive(true);

        DropButton(reviveButtonAnimator, dropButtonPath, flyButtonPath);
        // The offset of (1, 1) and the 0.1 s delay keep the second button from tracing exactly the
        // same path as the first.
        DropButton(reviveFreeButtonAnimator, dropButtonPath, flyButtonPath, new Vector3(1f, 1f), 0.1f);

        ShowMedkitPanel();
    }

    public override void OnViewShow()
    {
        base.OnViewShow();

        reviveButtonAnimator.gameObject.SetActive(false);
        reviveFreeButtonAnimator.gameObject.SetActive(false);
        reviveCooldownLabel.gameObject.SetActive(false);
        medKitPanelAnchor.gameObject.SetActive(false);

        numberViewsGroup.alpha = 1f;
    }

    public override void OnViewClose()
    {
        base.OnViewClose();

        // Mirrors x so the button slides across to the other side, for example x 150 to -150.
        Vector2 targetPosition = new Vector2(reviveButtonAnimator.anchoredPosition.x * -1f, 
                                             reviveButtonAnimator.anchoredPosition.y);
        reviveButtonAnimator.DOAnchorPos(targetPosition, 0.5f).SetEase(Ease.InCubic);

        Vector2 secondButtonTargetPosition = new Vector2(reviveFreeButtonAnimator.anchoredPosition.x * -1f,
                                                         reviveFreeButtonAnimator.anchoredPosition.y);
        reviveFreeButtonAnimator.DOAnchorPos(secondButtonTargetPosition, 0.5f).SetEase(Ease.InCubic);

        Vector2 targetMedkitPanelPosition = new Vector2(startMedkitPosition.x, startMedkitPosition.y - 200f);
        medKitPanelAnchor.DOAnchorPos(targetMedkitPanelPosition, 0.5f).SetEase(Ease.InCubic);

        numberViewsGroup.DOFade(0f, 0.5f);
    }

    /// <summary>
    /// The fly path is built from the children of flyAnchors plus the offset, with the last point
    /// replaced by the button's current position, so the flight ends where the button rests. Of the
    /// drop waypoints only the first is used, as the start point. Both anchors need at least one
    /// child, or indexing fails. The button starts there rotated -30 degrees at zero scale. Path,
    /// rotation and scale then run together for 1 s, followed by a 0.2 s punch.
    /// </summary>
    protected virtual void DropButton(RectTransform targetTransform, Transform dropAchors, Transform flyAnchors, Vector3 offsetStart = new Vector3(), float delay = 0f)
    {
        Vector3[] flyWaypoints = new Vector3[flyAnchors.childCount];

        for (int i = 0; i < flyAnchors.childCount; i++)
        {
            flyWaypoints[i] = flyAnchors.GetChild(i).position + offsetStart;
        }
        flyWaypoints[flyWaypoints.Length - 1] = targetTransform.position;

        Vector3[] dropWaypoints = new Vector3[dropAchors.childCount];

        for (int i = 0; i < dropAchors.childCount; i++)
        {
            dropWaypoints[i] = dropAchors.GetChild(i).position + offsetStart;
        }

        targetTransform.position = dropWaypoints[0];
        targetTransform.localRotation = Quaternion.Euler(0f, 0f, -30f);
        targetTransform.localScale = Vector3.zero;

        float duration = 1f;
        float partDuration = 0.8f;
        // delay + 0.8 - 0.8 equals delay, so all three tweens are inserted at the button's own
        // delay, for example 0.1 s.
        float delayedPart = -0.8f;

        var sequence = DOTween.Sequence();
        var flySequence = sequence.AppendInterval(delay)
                                  .Insert(delay + partDuration + delayedPart, targetTransform.DOPath(flyWaypoints, duration, PathType.CatmullRom, PathMode.TopDown2D).SetEase(Ease.InCubic))
                                  .Insert(delay + partDuration + delayedPart, targetTransform.DOLocalRotate(Vector3.zero, duration).SetEase(Ease.InCubic))
                                  .Insert(delay + partDuration + delayedPart, targetTransform.DOScale(Vector3.one, duration).SetEase(Ease.InCubic))
                                  .Append(targetTransform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.2f, 10, 1f))
                                  .OnComplete(() => 
                                  {
                                  });
    }

    protected virtual void ShowMedkitPanel()
    {
        // The panel starts 200 units below its resting place. It waits 1.2 s, which equals the
        // first button's 1 s flight plus its 0.2 s punch, then activates and bounces up in 0.5 s.
        medKitPanelAnchor.anchoredPosition = new Vector2(startMedkitPosition.x, startMedkitPosition.y - 200f);

        var sequence = DOTween.Sequence();

        sequence.AppendInterval(1.2f).AppendCallback(() => 
        {
            medKitPanelAnchor.gameObject.SetActive(true);
        })
        .Append(medKitPanelAnchor.DOAnchorPos(startMedkitPosition, 0.5f).SetEase(Ease.OutBounce));
    }
}
