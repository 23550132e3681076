/*
 * Picks a uniformly random child transform of this object as an anchor.
 */
using UnityEngine;

public class AnchorsContainer : IWBaseMonoBehaviour
{
    public virtual Transform GetRandomAnchor()
    {
        // The int Random.Range excludes its upper bound, so every child index can be chosen; with
        // no children GetChild throws.
        return CachedTransform.GetChild(UnityEngine.Random.Range(0, CachedTransform.childCount));
    }
}
