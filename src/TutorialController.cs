/*
 * Activates a tutorial object under a stored id, and on its first completion reports that id to
 * TutorialManager and destroys the object. Later calls do nothing. LaunchTutorial should run
 * before CompleteTutorial, which sends the id stored at launch.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour
{
    private string tutorialId;
    private bool isCompleted;

    #region API

    public virtual void LaunchTutorial(string tutorialId)
    {
        this.tutorialId = tutorialId;
        Debug.Log("[Tutorial] " + tutorialId + " launched");

        gameObject.SetActive(true);
    }

    public virtual void CompleteTutorial()
    {
        if (isCompleted)
        {
            return;
        }
        isCompleted = true;

        IWService<TutorialService, TutorialManager>.Instance.Manager.CompleteTutorial(tutorialId);
        Destroy(gameObject);
    }

    #endregion
}
