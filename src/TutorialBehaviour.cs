/*
 * Ends a tutorial through the TutorialController found on this object or above it.
 */
using UnityEngine;

public class TutorialBehaviour : MonoBehaviour
{
    #region API

    public virtual void Complete()
    {
        GetComponentInParent<TutorialController>().CompleteTutorial();
    }

    #endregion
}
