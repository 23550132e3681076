/*
 * Sets an Image's fill to a progress clamped to 0..1. It fills at once when the duration is 0 or
 * less, otherwise through a tween on unscaled time. Each call kills the previous tween first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UISlicedProgressBar : MonoBehaviour
{
    #region Fields
    [SerializeField]
    private Image fillImage;
    #endregion

    #region Methods
    public virtual void SetProgress(float progress, float duration)
    {
        progress = Mathf.Clamp01(progress);
        DOTween.Kill(this);

        if (duration <= 0f)
        {
            fillImage.fillAmount = progress;
            return;
        }

        DOTween.To(() => fillImage.fillAmount, x => fillImage.fillAmount = x, progress, duration).SetId(this).SetUpdate(true);
    }
    #endregion
}
