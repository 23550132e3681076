/*
 * Tweens every SpriteRenderer under this object, inactive ones included, with DOTween: either a
 * repeating pulse toward a color and back, or a fade of alpha to zero. Each sequence is tagged
 * with an id, either this GameObject or a given context, so the matching Stop overload can kill it
 * and reset the sprites to opaque white.
 */
using UnityEngine;
using DG.Tweening;

public class SpriteRenderersContainer : MonoBehaviour
{
    private SpriteRenderer[] cachedSpriteRenderers;

    protected virtual void Start()
    {
        cachedSpriteRenderers = GetComponentsInChildren<SpriteRenderer>(true);
    }

    public void PulseAlpha(float speed, Color toColor, GameObject context)
    {
        // Collects the renderers again if the cached array is empty, which picks up children added
        // after Start.
        if(cachedSpriteRenderers.Length <= 0)
        {
            cachedSpriteRenderers = GetComponentsInChildren<SpriteRenderer>(true);
        }
        Sequence sequence = DOTween.Sequence();
        foreach (SpriteRenderer spriteRenderer in cachedSpriteRenderers)
        {
            if (spriteRenderer != null)
            {
                // Both tweens sit in one sequence. The first goes toward toColor over the first
                // half of speed, the second goes back to the color read here, before any tweening,
                // over the second half. With speed 2, each leg lasts 1 second.
                sequence.Insert(0, spriteRenderer.DOColor(toColor, speed * 0.5F));
                sequence.Insert(speed * 0.5F, spriteRenderer.DOColor(spriteRenderer.color, speed * 0.5F));
            }
        }
        // Repeats 1000 times, so the pulse ends on its own if Stop is never called.
        sequence.SetLoops(1000);
        sequence.SetId(context);
    }

    public void PulseAlpha(float speed, Color toColor)
    {
        if (cachedSpriteRenderers.Length <= 0)
        {
            cachedSpriteRenderers = GetComponentsInChildren<SpriteRenderer>(true);
        }
        Sequence sequence = DOTween.Sequence();
        foreach (SpriteRenderer spriteRenderer in cachedSpriteRenderers)
        {
            if(spriteRenderer != null)
            {
                sequence.Insert(0, spriteRenderer.DOColor(toColor, speed * 0.5F));
                sequence.Insert(speed * 0.5F, spriteRenderer.DOColor(spriteRenderer.color, speed * 0.5F));
            }
        }
        sequence.SetLoops(1000);
        sequence.SetId(gameObject);
    }

    public void FadeOut(float duration)
    {
        Sequence sequence = DOTween.Sequence();
        foreach (SpriteRenderer spriteRenderer in cachedSpriteRenderers)
        {
            if(spriteRenderer != null)
            {
                Color toColor = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0F);
                sequence.Insert(0, spriteRenderer.DOColor(toColor, duration));
            }
        }
        sequence.SetId(gameObject);
    }

    public void Stop()
    {
        // Passing false kills the tweens without completing them, so the colors are then set
        // directly rather than jumping to the tween end values.
        DOTween.Kill(gameObject, false);
        foreach (SpriteRenderer spriteRenderer in cachedSpriteRenderers)
        {
            if(spriteRenderer != null)
            {
                spriteRenderer.color = new Color(1F, 1F, 1F, 1F);
            }
        }
    }

    public void Stop(GameObject context)
    {
        DOTween.Kill(context, false);
        foreach (SpriteRenderer spriteRenderer in cachedSpriteRenderers)
        {
            if(spriteRenderer != null)
            {
                spriteRenderer.color = new Color(1F, 1F, 1F, 1F);
            }
        }
    }
}
