/*
 * Drives the settings window and the city's log-in buttons through Player, and checks the audio
 * manager, the log-in services and the profile. Restart quits and starts the game again, so a test
 * passes only if what it set before the restart is kept. OpenSettings opens the window from the
 * city, and ClaimTheBonus waits for the reward popup, checks its 100-coin message and claims it.
 * Most tests begin on the map with 0 coins, so Coins counts only the bonuses taken.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The settings window as the player reaches it from the city (sound and music, the language, the
// Facebook and Play Games panels), the log-ins with their one-time coin bonuses, and the city's
// ambient sound.
public class SettingsAndAccountTests : PlayedGame
{
    /// <summary>
    /// Scene path prefixes of the settings window and the reward popup.
    /// </summary>
    private const string Settings = "UIManager/SettingsWindow/View/";
    private const string Reward = "UIManager/RewardPopupWindow/View/";

    /// <summary>
    /// The audio manager, which holds the sound and music volumes and the city's ambient sound.
    /// </summary>
    private static IWAudioManager Audio
    {
        get { return NSAudioService.Instance.Manager; }
    }

    /// <summary>
    /// Reads the isOn state of the Unity UI Toggle at a scene path.
    /// </summary>
    private static bool IsOn(string path)
    {
        return Engine.FindByPath(path).GetComponent<Toggle>().isOn;
    }

    // The game quits (and saves) and starts again on the map.
    private static void Restart()
    {
        Player.Execute("quit");
        Start();
    }

    private static void OpenSettings()
    {
        Player.Execute("click UIManager/CityWindow/Top/SettingsButton");
        Assert.True(IsShown("SettingsWindow"));
    }

    private static void ClaimTheBonus()
    {
        // Polls with a limit of 1 for the popup, checks its message and claims, then waits a
        // second before returning.
        Until(() => IsShown("RewardPopupWindow"), 1);
        Assert.Equal("You got 100 coins!", Text(Reward + "MessageLabel"));
        Player.Execute("click " + Reward + "ClaimButton");
        Player.Execute("wait 1");
    }

    [Fact]
    public void FacebookLogInInSettingsGivesItsBonusOnceAndLogOutShowsTheLogInAgain()
    {
        MapAfterTheTutorial(0);
        OpenSettings();
        // Before the first log-in the Facebook button shows a reward of 100.
        Assert.True(IsActive(Settings + "Facebook/LoginPanel/LoginButton/Reward"));
        Assert.Equal("100", Text(Settings + "Facebook/LoginPanel/LoginButton/Reward/AmountLabel"));

        Player.Execute("click " + Settings + "Facebook/LoginPanel/LoginButton");
        ClaimTheBonus();
        Assert.Equal(100, Coins);
        // Once logged in, the login panel hides and the logout panel shows the user name Player.
        Assert.False(IsActive(Settings + "Facebook/LoginPanel"));
        Assert.Equal("Player", Text(Settings + "Facebook/LogoutPanel/UsernameLabel"));

        Player.Execute("click " + Settings + "Facebook/LogoutPanel/LogoutButton");
        Assert.False(NSFacebookService.Instance.Manager.IsLogined);
        Assert.True(IsActive(Settings + "Facebook/LoginPanel"));
        Assert.False(IsActive(Settings + "Facebook/LogoutPanel"));
        // After log-out the login panel returns without the reward badge, since that bonus has
        // been taken.
        Assert.False(IsActive(Settings + "Facebook/LoginPanel/LoginButton/Reward"));

        // A second log-in adds nothing: no popup, nothing in RewardsQueue, and the coins stay at
        // 100.
        Player.Execute("click " + Settings + "Facebook/LoginPanel/LoginButton");
        Player.Execute("wait 1");
        Assert.True(IsActive(Settings + "Facebook/LogoutPanel"));
        Assert.False(IsShown("RewardPopupWindow"));
        Assert.Empty(ProfileService.Current.RewardsQueue);
        Assert.Equal(100, Coins);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void KongregateLogInGivesItsBonusOnlyTheFirstTime()
    {
        MapAfterTheTutorial(0);
        Player.Execute("click UIManager/CityWindow/Top/KongButton");
        ClaimTheBonus();
        Assert.Equal(100, Coins);

        // After a restart the Kongregate button shows no reward and a second log-in gives none, so
        // the taken bonus is kept across restarts.
        Restart();
        Assert.False(IsActive("UIManager/CityWindow/Top/KongButton/Reward"));
        Player.Execute("click UIManager/CityWindow/Top/KongButton");
        Player.Execute("wait 1");
        Assert.True(NSKongregateService.Instance.Manager.IsLogined);
        Assert.False(IsShown("RewardPopupWindow"));
        Assert.Empty(ProfileService.Current.RewardsQueue);
        Assert.Equal(100, Coins);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PlayGamesSignedOutInSettingsIsNotSignedInOnTheMapTillSignedInAgain()
    {
        MapAfterTheTutorial(0);
        // Play Games is already signed in on the map.
        Assert.True(NSSocialService.Instance.Manager.IsAuthenticated);
        OpenSettings();
        Assert.True(IsActive(Settings + "PlayGames/LogoutPanel"));

        Player.Execute("click " + Settings + "PlayGames/LogoutPanel/LogoutButton");
        Assert.False(NSSocialService.Instance.Manager.IsAuthenticated);
        Assert.True(IsActive(Settings + "PlayGames/LoginPanel"));
        Assert.False(IsActive(Settings + "PlayGames/LogoutPanel"));

        // The sign-out survives a restart, and so does signing in again after the next restart.
        Restart();
        Assert.False(NSSocialService.Instance.Manager.IsAuthenticated);
        OpenSettings();
        Assert.True(IsActive(Settings + "PlayGames/LoginPanel"));
        Player.Execute("click " + Settings + "PlayGames/LoginPanel/LoginButton");
        Assert.True(NSSocialService.Instance.Manager.IsAuthenticated);
        Assert.True(IsActive(Settings + "PlayGames/LogoutPanel"));

        Restart();
        Assert.True(NSSocialService.Instance.Manager.IsAuthenticated);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SoundAndMusicTogglesSetTheVolumesAndAreKeptAfterARestart()
    {
        MapAfterTheTutorial(0);
        // The city's ambient sound is playing at a non-zero volume on the map.
        AudioSource ambient = Audio.GetSoundById("sound.city.ny.ambient").CurrentAudioSource;
        Assert.True(ambient.volume > 0f);
        OpenSettings();
        Assert.True(IsOn(Settings + "Sound/Toggle"));

        // Turning sound off sets the sound volume and the ambient source to 0 but leaves music at
        // 1; turning music off then sets music to 0.
        Player.Execute("click " + Settings + "Sound/Toggle");
        Assert.Equal(0f, Audio.SoundVolume);
        Assert.Equal(1f, Audio.MusicVolume);
        Assert.Equal(0f, ambient.volume);
        Player.Execute("click " + Settings + "Music/Toggle");
        Assert.Equal(0f, Audio.MusicVolume);

        // Both volumes and both toggles come back off after a restart. Switching music on restores
        // it to 1 and leaves sound at 0.
        Restart();
        Assert.Equal(0f, Audio.SoundVolume);
        Assert.Equal(0f, Audio.MusicVolume);
        OpenSettings();
        Assert.False(IsOn(Settings + "Sound/Toggle"));
        Assert.False(IsOn(Settings + "Music/Toggle"));
        Player.Execute("click " + Settings + "Music/Toggle");
        Assert.Equal(1f, Audio.MusicVolume);
        Assert.Equal(0f, Audio.SoundVolume);
        Assert.Empty(Engine.Exceptions);
    }

    // Back on the map (from a run given up), the city's ambient sound fades in to the volume the map's
    // zoom gave it, not to full volume.
    [Fact]
    public void CityAmbientFadesInToTheVolumeTheMapGaveIt()
    {
        StartRunAfterTheTutorial(0, 0);
        IWSound ambient = Audio.GetSoundById("sound.city.ny.ambient");
        // At the start of the run the ambient's volume is below 1. The test then goes home through
        // pause, Home and Yes.
        float volume = ambient.Volume;
        Assert.True(volume < 1f);
        Player.Execute("wait 2");
        Player.Execute("click UIManager/GameFieldWindow/Top/PauseButton");
        Player.Execute("click UIManager/PauseWindow/View/HomeButton");
        Player.Execute("click UIManager/PopupWindow/View/YesButton");

        // Steps 6 * 50 = 300 frames and keeps the loudest ambient volume reached. That value must
        // equal the starting volume to 3 decimal places, so the fade stops there instead of at 1.
        float loudest = 0f;
        for (int frame = 0; frame < 6 * 50; frame++)
        {
            Engine.Frame();
            loudest = Mathf.Max(loudest, ambient.CurrentAudioSource.volume);
        }
        Assert.True(IsShown("CityWindow"));
        Assert.Equal(volume, loudest, 3);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LanguageArrowsSwitchTheTextsToRussianAndBackAndTheChoiceIsKept()
    {
        MapAfterTheTutorial(0);
        OpenSettings();
        Assert.Equal("ENGLISH", Text(Settings + "Language/NameLabel"));
        Assert.Equal("Sound", Text(Settings + "Sound/Label"));

        // Next switches from English to Russian and changes the window's texts at once; a second
        // Next leaves Russian selected.
        Player.Execute("click " + Settings + "Language/NextButton");
        Assert.Equal("РУССКИЙ", Text(Settings + "Language/NameLabel"));
        Assert.Equal("Настройки", Text(Settings + "TitleLabel"));
        Assert.Equal("Звук", Text(Settings + "Sound/Label"));
        Player.Execute("click " + Settings + "Language/NextButton");
        Assert.Equal("РУССКИЙ", Text(Settings + "Language/NameLabel"));

        // Russian survives the restart. Prev then returns to English, which the profile's
        // GameSettings records.
        Restart();
        OpenSettings();
        Assert.Equal("РУССКИЙ", Text(Settings + "Language/NameLabel"));
        Assert.Equal("Музыка", Text(Settings + "Music/Label"));

        Player.Execute("click " + Settings + "Language/PrevButton");
        Assert.Equal("ENGLISH", Text(Settings + "Language/NameLabel"));
        Assert.Equal("Music", Text(Settings + "Music/Label"));
        Assert.Equal("English", ProfileService.Current.GameSettings.CurrentLocalization);
        Assert.Empty(Engine.Exceptions);
    }

    // The two log-in bonuses are kept apart: the Facebook one taken, the Kongregate one still comes.
    [Fact]
    public void KongregateBonusStillComesAfterTheFacebookBonus()
    {
        MapAfterTheTutorial(0);
        Player.Execute("click UIManager/CityWindow/Top/FacebookButton");
        // Each bonus is claimed through its own popup, 100 apiece, so the coins reach 200.
        ClaimTheBonus();
        Player.Execute("click UIManager/CityWindow/Top/KongButton");
        ClaimTheBonus();
        Assert.Equal(200, Coins);
        Assert.Empty(Engine.Exceptions);
    }
}
