using System;
using System.IO;
using UnityEngine;
using Xunit;

// A game started as the player starts it (scene.map, then typed commands), on its own save folder,
// and the steps of a delivery run that several tests take.
public abstract class PlayedGame : IDisposable
{
    /// <summary>
    /// A new folder for each test instance, so no save carries over from one test to the next.
    /// </summary>
    private readonly string savePath = Path.Combine(Path.GetTempPath(), "program-test-" + Guid.NewGuid().ToString("N"));

    protected PlayedGame()
    {
        // Set before Start, so the first load and every save use this folder.
        Application.persistentDataPath = savePath;
        Start();
    }

    public void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(savePath))
        {
            // Recursive delete removes the saves inside. The Exists check covers a test that never
            // saved.
            Directory.Delete(savePath, true);
        }
    }

    protected static void Start()
    {
        // Reset first lets Start run again after "quit".
        Engine.Reset();
        SceneMap.Register();
        Engine.LoadScene(SceneMap.Name);
        // Eight seconds for the scene to finish loading.
        Player.Execute("wait 8");
    }

    protected static string Text(string path)
    {
        return Engine.FindByPath(path).GetComponent<TMPro.TMP_Text>().text;
    }

    protected static bool IsActive(string path)
    {
        return Engine.FindByPath(path).activeInHierarchy;
    }

    protected static bool IsShown(string window)
    {
        return IWUIManager.Instance.GetShowedWindowByName(window) != null;
    }

    protected static int Coins
    {
        get { return ProfileService.Current.CurrentCashes[Currency.Coins].Amount; }
    }

    // What the game logs while the command runs.
    protected static string Logged(string command)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Player.Execute(command);
        }
        finally
        {
            // The console is restored even when the command throws. Only Console.Out is captured.
            Console.SetOut(console);
        }
        return log.ToString();
    }

    // A profile past both tutorials with that many coins, started again: on the map.
    protected static void MapAfterTheTutorial(int coins)
    {
        ProfileService.Current.TutorialStates["FirstLaunch"] = true;
        ProfileService.Current.TutorialStates["FirstRun"] = true;
        ProfileService.Current.CurrentCashes[Currency.Coins].Amount = coins;
        // quit and Start bring the game back with the edited profile.
        Player.Execute("quit");
        Start();
    }

    #region A delivery run

    protected const string Field = "StreetController(Clone)/GameField";
    protected const string Result = "UIManager/ResultDefaultWindow/";

    protected static GameSessionController Session
    {
        get { return GameSessionService.Instance.Manager; }
    }

    protected static UnitController Hero
    {
        get { return Session.ActiveStreetController.CurrentUnitController; }
    }

    protected static Order RunOrder
    {
        get { return Session.ActiveSession.CurrentOrder; }
    }

    protected static void Until(Func<bool> done, float seconds)
    {
        // Fifty frames per second of wait: Until(done, 2.1f) tries up to 105 frames and stops at
        // the first frame done holds. The check after the loop fails the test on a timeout.
        for (int frame = 0; frame < seconds * 50 && !done(); frame++)
        {
            Engine.Frame();
        }
        Assert.True(done());
    }

    // A profile past both tutorials, then its first order started from its popup.
    protected static Order StartRunAfterTheTutorial(int coins, int exp)
    {
        ProfileService.Current.CurrentPlayerLevel.CurrentExp = exp;
        MapAfterTheTutorial(coins);
        return StartTheFirstMarkersOrder();
    }

    // The first marker's order started from its popup, till its run goes.
    protected static Order StartTheFirstMarkersOrder()
    {
        Player.Execute("click StageMarker(Clone)");
        Player.Execute("click UIManager/StageInfoPopupWindow/Content/Ready/StartButton");
        // Session is null until the run's session exists, hence the null check first.
        Until(() => Session != null && Session.ActiveSession.CurrentState == GameSessionState.Running, 10);
        return RunOrder;
    }

    // The hero crosses the order's last street: the finger lifted from the start.
    protected static void DeliverTheLastStreet()
    {
        Player.Execute("wait 2");
        // One street short of the target, so the next crossing completes the order, e.g. target 10
        // sets 9.
        RunOrder.CurrentStreetsAmount = RunOrder.TargetStreetsAmount - 1;
        Player.Execute("down " + Field);
        Player.Execute("up " + Field);
        Until(() => IsShown("ResultDefaultWindow"), 10);
        Player.Execute("wait 3");
    }

    #endregion
}
