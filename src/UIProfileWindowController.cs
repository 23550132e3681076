/*
 * Controls the profile statistics window. It creates the window's empty model, logs an analytics
 * screen event on show, can wipe saved progress and reload the map scene, and opens ConfigWindow.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIProfileWindowController : IWWindowController
{
	#region Public Handlers

    public override IWWindowModel CreateModel ()
    {
        UIProfileWindowModel tempModel = new UIProfileWindowModel();
		
        return tempModel;
    }

    public override void UpdateWindow (IWUIWindow window)
    {
        base.UpdateWindow(window);
    }
    
    #endregion
	#region Overridable Public Handlers

    public override void ShowWindow(IWUIWindow window)
    {
        base.ShowWindow (window);
        
        NSGameAnalyticsService.Instance.Manager.LogDisignEvent("Screens:Stats");
    }

    /// <summary>
    /// Deletes every PlayerPrefs key and swaps in a default profile, then reloads scene.map so the
    /// game restarts from that fresh state.
    /// </summary>
    public virtual void ResetProfileButtonEvent()
    {
        PlayerPrefs.DeleteAll();

        ProfileService.Instance.Manager.Profile = ProfileService.Instance.Manager.GetDefaultProfile ();

        SceneManager.LoadScene("scene.map");
    }
    #endregion
   
    #region Public Methods
    
    public virtual void ShowConfigWindow()
    {
        IWUIManager.Instance.ShowWindow("ConfigWindow");
    }
    
    #endregion

}
