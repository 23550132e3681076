/*
 * Shows a level number and an experience bar from its own PlayerLevel copy, shownLevel, which can
 * lag behind the profile while a tween runs. UpdateView and an instant SetValue jump straight to
 * the value. An animated level-up takes half of FillDuration to fill to the old level's TargetExp,
 * then raises the level, empties the bar and takes the other half to fill to the new value.
 * ShowExp is the only writer of the label and the bar.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class UIUserLevelBarViewController : IWBaseMonoBehaviour
{
    #region Fields
    private const float FillDuration = 1f;

    [SerializeField]
    private Image icon;

    [SerializeField]
    private TMP_Text levelLabel;

    [SerializeField]
    private UISlicedProgressBar progressBar;

    private PlayerLevel shownLevel = new PlayerLevel();
    #endregion

    #region Properties
    public Image Icon
    {
        get { return icon; }
    }
    #endregion

    #region Methods
    public virtual void InitView(PlayerLevel playerLevel)
    {
        UpdateView(playerLevel);
    }

    public virtual void UpdateView(PlayerLevel playerLevel)
    {
        DOTween.Kill(this);
        shownLevel.CurrentLevel = playerLevel.CurrentLevel;
        ShowExp(playerLevel.CurrentExp);
    }

    // The experience that flies in from fromTransform is art only: the bar shows the value.
    public virtual void SetValue(int value, Transform fromTransform, bool isLevelUp = false, bool instant = false)
    {
        // Killing first stops an earlier sequence, whose callback would otherwise raise the level
        // a second time.
        DOTween.Kill(this);

        if (instant)
        {
            if (isLevelUp)
            {
                shownLevel.CurrentLevel++;
            }
            ShowExp(value);
            return;
        }

        Sequence sequence = DOTween.Sequence().SetId(this);
        if (isLevelUp)
        {
            sequence.Append(DOTween.To(() => shownLevel.CurrentExp, ShowExp, shownLevel.TargetExp, FillDuration * 0.5f));
            sequence.AppendCallback(() =>
            {
                shownLevel.CurrentLevel++;
                ShowExp(0);
            });
            sequence.Append(DOTween.To(() => shownLevel.CurrentExp, ShowExp, value, FillDuration * 0.5f));
        }
        else
        {
            sequence.Append(DOTween.To(() => shownLevel.CurrentExp, ShowExp, value, FillDuration));
        }
    }

    protected virtual void ShowExp(int exp)
    {
        shownLevel.CurrentExp = exp;
        levelLabel.text = shownLevel.CurrentLevel.ToString();
        // The bar jumps to exp / TargetExp; for example, 30 of 120 gives 0.25.
        progressBar.SetProgress((float)exp / shownLevel.TargetExp, 0f);
    }
    #endregion
}
