/*
 * Records tutorial completion in the current profile's TutorialStates map. An id counts as
 * complete only when stored as true, and completing one stores true and uploads the profile.
 */
using UnityEngine;

public class TutorialManager
{
    public const string TutorialsPath = "tutorials/";

    #region API

    public virtual bool IsTutorialComplete(string tutorialId)
    {
        bool isComplete;
        return ProfileService.Current.TutorialStates.TryGetValue(tutorialId, out isComplete) && isComplete;
    }

    public virtual TutorialController CreateTutorial(string tutorialId)
    {
        // The prefab path is the folder plus the id; for example, "intro" loads "tutorials/intro".
        return IWSingletonScriptable<IWResourcesManager>.Instance.Create<TutorialController>(TutorialsPath + tutorialId);
    }

    public virtual void CompleteTutorial(string tutorialId)
    {
        ProfileService.Current.TutorialStates[tutorialId] = true;
        IWService<ProfileService, IProfileManager>.Instance.Manager.UploadCurrentProfile();

        Debug.Log("[Tutorial] " + tutorialId + " complete");
    }

    #endregion
}
