/*
 * Flashes a full-screen damage overlay by animating a CanvasGroup's alpha. The overlay starts
 * hidden, pulses to full opacity and fades out.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Класс эфекта получения урона.
/// </summary>
public class DamageScreenController : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup canvasGroup;

    public virtual void Damage()
    {
         
        // Kills the previous flash by its id without completing it, so rapid hits restart the
        // pulse from zero instead of stacking tweens.
        DOTween.Kill(gameObject, false);
        var sequence = DOTween.Sequence();
        this.canvasGroup.alpha = 0F;
        // Alpha goes 0 to 1, dips to 0.8 and returns to 1 (0.1 s each), then fades to 0 over 0.3
        // s: 0.6 s in all.
        sequence.Append(this.canvasGroup.DOFade(1F, 0.1F).SetEase(Ease.OutExpo));
        sequence.Append(this.canvasGroup.DOFade(0.8F, 0.1F).SetEase(Ease.OutExpo));
        sequence.Append(this.canvasGroup.DOFade(1F, 0.1F).SetEase(Ease.OutExpo));
        sequence.Append(this.canvasGroup.DOFade(0F, 0.3F).SetEase(Ease.InExpo));
        sequence.SetId(gameObject);
    }

    protected virtual void OnEnable()
    {
        // Keeps the overlay invisible whenever the object is re-enabled, even if a flash was cut
        // off mid-way.
        this.canvasGroup.alpha = 0F;
    }
}
