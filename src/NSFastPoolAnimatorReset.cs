/*
 * When the pool releases this object, resets every NSAnimatorLinker found in its children so their
 * animators go back to their cached starting states.
 */
using UnityEngine;

public class NSFastPoolAnimatorReset : MonoBehaviour, IFastPoolItem
{

    public void OnFastInstantiate()
    {
    }

    public void OnFastDestroy()
    {
        NSAnimatorLinker[] animatorLinkers = gameObject.GetComponentsInChildren<NSAnimatorLinker>();
        for (int i = 0; i < animatorLinkers.Length; i++)
        {
            animatorLinkers[i].ResetAnimator();
        }
    }
}
