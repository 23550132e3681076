/*
 * Animates a mask fade over one second, starting from the centre at zero scale and moving to a
 * clamped relative position and a target scale.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;

public class UIMaskedFadeViewController : MonoBehaviour
{
    [SerializeField]
    private IWMaskFade maskController;
    public virtual void FadeTo(Vector2 relativePosition, float targetScale)
    {
        // Each coordinate is clamped to 0..1, so (1.4, -0.2) becomes (1, 0).
        var x = Mathf.Clamp01(relativePosition.x);
        var y = Mathf.Clamp01(relativePosition.y);

        maskController.Offset = new Vector2(0.5f, 0.5f);
        maskController.Scale = 0f;

        // Both tweens carry the game object id, so a new call stops a fade that is already
        // running.
        DOTween.Kill(gameObject);
        DOTween.To(()=>maskController.Offset, value=>maskController.Offset = value, new Vector2(x,y), 1f)
        .SetId(gameObject);

        DOTween.To(()=>maskController.Scale, value=>maskController.Scale = value, targetScale, 1f)
        .SetId(gameObject);
    }
}
