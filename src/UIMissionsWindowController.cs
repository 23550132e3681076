/*
 * Controls the missions window. When the window is shown, the active missions are copied from the
 * missions manager into the model, the window is refreshed so the view can render them, and a
 * screen analytics event is logged. The two achievement methods behave the same way: they open the
 * platform achievements UI when the player is signed in, and otherwise only start sign-in.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

public class UIMissionsWindowController : UIMainPanelController
{
    public override IWWindowModel CreateModel()
    {
        UIMissionsWindowModel model = new UIMissionsWindowModel();
        return model;
    }

    public override void UpdateWindow(IWUIWindow window)
    {
        base.UpdateWindow(window);
    }

    public override void ShowWindow(IWUIWindow window)
    {
        base.ShowWindow(window);

        UIMissionsWindowModel model = Model as UIMissionsWindowModel;
        model.CurrentMissions = IWService<MissionsService, IMissionsManager>.Instance.Manager.ActiveMissions;
        // The refresh runs after CurrentMissions is assigned, so the view's UpdateView reads the
        // current list.
        UpdateWindow(Window);

        IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Screens:Missions");
    }

    public void ShowGPGSAchivements()
    {
        if (IWService<NSSocialService, NSSocialManager>.Instance.Manager.IsAuthenticated)
        {
            Social.ShowAchievementsUI();
            return;
        }
        else
        {
            // Starts authentication with no callback, so the achievements UI is not opened on
            // success; another call is needed after sign-in.
            IWService<NSSocialService, NSSocialManager>.Instance.Manager.Authenticate(null);
            return;
        }
    }

    public void ShowIOSAchivements()
    {
        if (IWService<NSSocialService, NSSocialManager>.Instance.Manager.IsAuthenticated)
        {
            Social.ShowAchievementsUI();
            return;
        }
        else
        {
            IWService<NSSocialService, NSSocialManager>.Instance.Manager.Authenticate(null);
            return;
        }
    }


}
