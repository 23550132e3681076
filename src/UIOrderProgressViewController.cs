/*
 * Shows an order's street progress as a sliced bar, a count label in the form current/target, and
 * an icon that punches on each update. InitView sets the bar instantly and resets the count to
 * zero. UpdateView counts the label up to the new amount over one second and animates the bar.
 */
using TMPro;
using DG.Tweening;
using UnityEngine;

public class UIOrderProgressViewController : NSUIEntityItemViewController<Order>
{
    [SerializeField]
    private UISlicedProgressBar slicedProgressBar;
    [SerializeField]
    private TMP_Text streetsLabel;
    [SerializeField]
    private Transform iconTransform;
    private int currentRunsAmount;

    public int CurrentRunsAmount
    {
        get
        {
            return currentRunsAmount;
        }
        // The label is rewritten on every set, including each step of the count tween, and it
        // reads CurrentEntity for the target.
        set
        {
            streetsLabel.text = string.Format("{0}/{1}",value, CurrentEntity.TargetStreetsAmount);
            currentRunsAmount = value;
        }
    }

    public int GetCurrentRuns()
    {
        return CurrentRunsAmount;
    }

    public void SetCurrentRuns(int val)
    {
        CurrentRunsAmount = val;
    }

    public override void InitView(Order entity)
    {
        base.InitView(entity);

        // The cast to float comes before the division, so 3 of 10 streets gives 0.3 rather than
        // integer 0.
        var progress = (float)entity.CurrentStreetsAmount / entity.TargetStreetsAmount;

        slicedProgressBar.SetProgress(progress, 0f);
        streetsLabel.DOKill();
        CurrentRunsAmount = 0;
    }

    public override void UpdateView(Order entity)
    {
        base.UpdateView(entity);

        streetsLabel.DOKill();
        // The tween interpolates ints, so the label steps through the whole numbers between the
        // old and new amount. The label id lets the next update or init kill it.
        DOTween.To(()=> CurrentRunsAmount, x=> CurrentRunsAmount = x, entity.CurrentStreetsAmount, 1f).SetId(streetsLabel);

        var progress = (float)entity.CurrentStreetsAmount / entity.TargetStreetsAmount;

        slicedProgressBar.SetProgress(progress, 1f);
        AnimateIcon();
    }

    protected virtual void AnimateIcon()
    {
        iconTransform.DOKill();
        // The scale is reset first so that a punch cut short by DOKill does not leave the icon at
        // a partly punched size.
        iconTransform.localScale = Vector3.one;

        iconTransform.DOPunchScale(new Vector3(0.8f, 0.8f), 0.2f)
        .SetId(iconTransform);
    }
}
