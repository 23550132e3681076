using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// Cloud save as the player meets it: after the Facebook log-in the game signs in at its server (the
// stand-in, started here on a free loopback port) and uploads the profile; another device of the same
// user finds that save and offers the choice of profiles; a support adjustment comes after a sync.
// Each device is its own save folder.
public class CloudSaveTests : PlayedGame
{
    private const string Sync = "UIManager/SyncProgressWindow/View/";
    private const string CoinsOnTheMap = "UIManager/MainPanelWindow/Panel/CashPanel/CoinsPanelSubWindow(Clone)/AmountLabel";

    private readonly string firstDevice;
    private readonly string secondDevice;
    private readonly string adjustments;

    // The devices' folders and the server's file go in the test's own save folder.
    public CloudSaveTests()
    {
        firstDevice = Path.Combine(Application.persistentDataPath, "first");
        secondDevice = Path.Combine(Application.persistentDataPath, "second");
        adjustments = Path.Combine(Application.persistentDataPath, "adjustments.json");
    }

    private static NSBackendManager Backend
    {
        get { return NSBackendService.Instance.Manager; }
    }

    // The server stand-in on a free port, the game pointed at it (for the games started after this).
    private IDisposable StartTheServer()
    {
        // Port 0 lets the system choose a free port; the probe is stopped so the server can take
        // it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var server = new BackendServer(port, adjustments);
        server.Start();
        Environment.SetEnvironmentVariable("BACKEND_URL", "http://127.0.0.1:" + port);
        return new Stop(server);
    }

    private sealed class Stop : IDisposable
    {
        private readonly BackendServer server;

        public Stop(BackendServer server)
        {
            this.server = server;
        }

        public void Dispose()
        {
            // Cleared, so games started after the server has stopped are not pointed at it.
            Environment.SetEnvironmentVariable("BACKEND_URL", null);
            server.Dispose();
        }
    }

    // The game started on a device's save folder (the last game ends without quitting, as when the
    // system ends an app); a new device gets a profile past the tutorials with these coins.
    private static void StartOn(string device, int coins = -1)
    {
        // The folder is set before the start, which reads the device's profile from it.
        Application.persistentDataPath = device;
        Start();
        // The default -1 keeps whatever profile the folder already holds.
        if (coins >= 0)
        {
            ProfileService.Current.TutorialStates["FirstLaunch"] = true;
            ProfileService.Current.TutorialStates["FirstRun"] = true;
            ProfileService.Current.CurrentCashes[Currency.Coins].Amount = coins;
            // Quitting saves this profile; the second start plays from it.
            Player.Execute("quit");
            Start();
        }
    }

    // The Facebook button on the map, till the game has synced with the server; the log-in bonus is claimed.
    private static void LogIn()
    {
        Player.Execute("click UIManager/CityWindow/Top/FacebookButton");
        Until(() => Backend.IsFirstSyncProcessed, 30);
        // The reward popup is claimed only when it comes up.
        if (IsShown("RewardPopupWindow"))
        {
            Player.Execute("click UIManager/RewardPopupWindow/View/ClaimButton");
        }
        Player.Execute("wait 2");
    }

    // The first device logged in and its save uploaded at quit, then the second device logged in: it finds that save.
    private void LogInOnTheFirstDeviceThenTheSecond()
    {
        StartOn(firstDevice, 300);
        LogIn();
        Player.Execute("quit");
        StartOn(secondDevice, 50);
        LogIn();
    }

    [Fact]
    public void LogInSignsInAtTheServerAndPauseUploadsTheProfileThatANewDeviceFinds()
    {
        using (StartTheServer())
        {
            // 300 coins plus the log-in bonus make the 400 the second device finds on the server.
            StartOn(firstDevice, 300);
            LogIn();
            Assert.False(string.IsNullOrEmpty(LocalUserSettignsService.Instance.Manager.ServerAccessToken));
            Assert.Equal("local-user", LocalUserSettignsService.Instance.Manager.FbUserId);
            // No choice of profiles here: the server held no save of this user yet.
            Assert.False(IsShown("SyncProgressWindow"));
            Player.Execute("wait 20");
            // The pause, not the log-in, uploads the profile.
            Player.Execute("pause");

            StartOn(secondDevice, 50);
            LogIn();
            Assert.True(IsShown("SyncProgressWindow"));
            Assert.Equal("400", Text(Sync + "Remote/CoinsLabel"));
            Assert.Empty(Engine.Exceptions);
        }
    }

    [Fact]
    public void KeepingTheLocalProfileUploadsItAndKeepingTheRemoteOneLoadsItOnTheMap()
    {
        using (StartTheServer())
        {
            LogInOnTheFirstDeviceThenTheSecond();
            // Keeping the second device's 150 (50 plus the log-in bonus) uploads it over the 400.
            Player.Execute("click " + Sync + "Local/KeepButton");
            Player.Execute("wait 2");
            Assert.False(IsShown("SyncProgressWindow"));
            Assert.Equal(150, Coins);

            // The first device now finds both: its own 400 locally and the uploaded 150 remotely.
            StartOn(firstDevice);
            LogIn();
            Assert.Equal("400", Text(Sync + "Local/CoinsLabel"));
            Assert.Equal("150", Text(Sync + "Remote/CoinsLabel"));
            Player.Execute("click " + Sync + "Remote/KeepButton");
            Player.Execute("wait 10");
            Assert.True(IsShown("MainPanelWindow"));
            Assert.False(IsShown("SyncProgressWindow"));
            Assert.Equal("150", Text(CoinsOnTheMap));
            Assert.Empty(Engine.Exceptions);
        }
    }

    [Fact]
    public void SupportAdjustmentShowsItsMessageAfterASyncAndAddsItsCoinsOnce()
    {
        using (StartTheServer())
        {
            StartOn(firstDevice, 300);
            LogIn();
            // The server's file gains an adjustment of 50 coins for this user after the log-in.
            File.WriteAllText(adjustments, "[{\"Id\": \"di-1\", \"UserId\": \"flocal-user\", \"Message\": \"Sorry for the lost coins!\"," +
                " \"Value\": [{\"Field\": \"coins\", \"Operation\": \"+\", \"Value\": \"50\"}]}]");
            Player.Execute("wait 10");
            // Pausing and resuming makes the game sync, and the sync brings the adjustment.
            Player.Execute("pause");
            Player.Execute("resume");
            Until(() => IsShown("InfoPopupWindow"), 30);
            Assert.Equal("SUPPORT MESSAGE", Text("UIManager/InfoPopupWindow/View/TitleLabel"));
            Assert.Equal("Sorry for the lost coins!", Text("UIManager/InfoPopupWindow/View/MessageLabel"));

            Player.Execute("click UIManager/InfoPopupWindow/View/Button");
            // 400 + 50: the coins are added once the message is dismissed.
            Until(() => Coins == 450, 30);
            // A second sync must neither show the message again nor add the 50 again.
            Player.Execute("wait 10");
            Player.Execute("pause");
            Player.Execute("resume");
            Player.Execute("wait 5");
            Assert.False(IsShown("InfoPopupWindow"));
            Assert.Equal(450, Coins);
            Assert.Equal("450", Text(CoinsOnTheMap));
            Assert.Empty(Engine.Exceptions);
        }
    }

    // A sync after the server has gone (pause and resume) fails: the game hears of it as an error.
    [Fact]
    public void SyncWithTheServerGoneEndsInAnError()
    {
        using (StartTheServer())
        {
            StartOn(firstDevice, 300);
            LogIn();
        }
        Player.Execute("wait 10");
        Player.Execute("pause");
        // The failure reaches the log after the resume or the wait, and the engine records no
        // exception.
        Assert.Contains("error getting data: the request failed", Logged("resume") + Logged("wait 30"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DeviceUploadsNothingBeforeItsFirstSync()
    {
        using (StartTheServer())
        {
            StartOn(firstDevice, 300);
            LogIn();
            Player.Execute("quit");
            // Restarted without a log-in, the device has not synced in this run.
            StartOn(firstDevice);
            ProfileService.Current.CurrentCashes[Currency.Coins].Amount = 900;
            // This quit must not upload the 900.
            Player.Execute("quit");

            StartOn(secondDevice, 50);
            LogIn();
            // The server still holds the 400 from the first log-in.
            Assert.Equal("400", Text(Sync + "Remote/CoinsLabel"));
            Assert.Empty(Engine.Exceptions);
        }
    }

    [Fact]
    public void DeviceUploadsNothingWhileItsConflictIsOpen()
    {
        using (StartTheServer())
        {
            LogInOnTheFirstDeviceThenTheSecond();
            Assert.True(IsShown("SyncProgressWindow"));
            // The second device quits with its conflict still open; its 150 must not reach the
            // server.
            Player.Execute("quit");

            StartOn(firstDevice);
            LogIn();
            // The first device finds its own save still on the server: no conflict and no choice
            // of profiles.
            Assert.True(Backend.IsConflictResolved);
            Assert.False(IsShown("SyncProgressWindow"));
            Assert.Empty(Engine.Exceptions);
        }
    }
}
