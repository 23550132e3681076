/*
 * Controls the city window and shares its model with the view. On show, it fills the model with a
 * social user list and fires the model's callback. It starts an ambient sound and caches it so
 * Update can tie its volume to the map camera zoom. On close, it stops the sound and clears the
 * cache. Button handlers open other windows by name or fire the model's leaderboard callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Класс контроллера City.
/// </summary>
public class UICityWindowController : IWWindowController
{
    #region Fields

    /// <summary>
    /// Handle to the playing ambient sound; null while the window is closed, which stops Update
    /// from touching the volume.
    /// </summary>
    protected IWSound cachedAmbientSound;
    /// <summary>
    /// Source of the zoom value that Update maps onto ambient volume; taken from the map controller
    /// on each show.
    /// </summary>
    protected MapCameraScroller mapCameraScroller;

    #endregion

    #region Methods

    public override IWWindowModel CreateModel()
    {
        var model = new UICityWindowModel();
        return model;
    }

    public override void InitWindow(IWUIWindow window)
    {
        base.InitWindow(window);
    }

    public override void UpdateWindow(IWUIWindow window)
    {
        base.UpdateWindow(window);
    }

    /// <summary>
    /// Listener registration is paired with OnDisable, so it lasts only while the component is
    /// enabled.
    /// </summary>
    protected virtual void OnEnable()
    {
        EventDispatcher.Instance.AddListener<StageMarkerSelectedEvent>(this.OnStageMarkerSelectedEventHandler);
    }

    protected virtual void OnDisable()
    {
        EventDispatcher.Instance.RemoveListener<StageMarkerSelectedEvent>(this.OnStageMarkerSelectedEventHandler);
    }

    public override void ShowWindow(IWUIWindow window)
    {
        base.ShowWindow(window);
        this.StartCoroutine(this.EmulateSocialLoading());

        // The same sound id is used to play, fetch and stop the sound, so the three calls must
        // stay in step.
        IWService<NSAudioService, IWAudioManager>.Instance.Manager.PlaySound("sound.city.ny.ambient", true, 1F, 0F);
        this.cachedAmbientSound = IWService<NSAudioService, IWAudioManager>.Instance.Manager.GetSoundById("sound.city.ny.ambient");

        this.mapCameraScroller = IWSingletonMonoBehaviour<MapController>.Instance.MapCameraScroller;

        // Sends a main-menu analytics event each time the window is shown.
        KongregateAPI.GetAPI().Analytics.AddEvent("swrve.main_menu", string.Empty);
    }

    public override void CloseWindow(IWUIWindow window)
    {
        base.CloseWindow(window);
        // Stops the ambient sound and drops the cached handle, so Update stops changing a sound
        // that is no longer playing.
        IWService<NSAudioService, IWAudioManager>.Instance.Manager.StopSound("sound.city.ny.ambient", 1F);
        this.cachedAmbientSound = null;
    }

    #endregion

    #region Events

    private void OnStageMarkerSelectedEventHandler(StageMarkerSelectedEvent stageMarkerSelectedEvent)
    {
    }

    #endregion

    #region Ranking

    /// <summary>
    /// Builds the user list, stores it on the model and then notifies the view's subscriber if one
    /// is attached. It finishes after yielding one frame.
    /// </summary>
    private IEnumerator EmulateSocialLoading()
    {
        var socialUsers = this.GetTestSocialUsers();

        // Model must be the UICityWindowModel that CreateModel makes; any other type makes the
        // cast null and the next line throws.
        var windowModel = (this.Model as UICityWindowModel);
        windowModel.CurrentSocialUsers = socialUsers;

        if (windowModel.OnUpdateSocialUsers != null)
            windowModel.OnUpdateSocialUsers(socialUsers);

        yield return null;
    }

    /// <summary>
    /// Returns five users with empty avatar URLs. Each score is drawn with the int overload of
    /// Random.Range, so it lies in 0..999998.
    /// </summary>
    private List<SocialUser> GetTestSocialUsers()
    {
        return new List<SocialUser>()
            {
                    new SocialUser()
                    {
                        Username = "Mira Holt",
                        Scores = Random.Range(0, 999999),
                        AvatarUrl = string.Empty,
                    },
                    new SocialUser()
                    {
                        Username = "Ivo Brandt",
                        Scores = Random.Range(0, 999999),
                        AvatarUrl = string.Empty,
                    },
                    new SocialUser()
                    {
                        Username = "Lena Sorel",
                        Scores = Random.Range(0, 999999),
                        AvatarUrl = string.Empty,
                    },
                    new SocialUser()
                    {
                        Username = "Tomas Reed",
                        Scores = Random.Range(0, 999999),
                        AvatarUrl = string.Empty,
                    },
                    new SocialUser()
                    {
                        Username = "Nora Vale",
                        Scores = Random.Range(0, 999999),
                        AvatarUrl = string.Empty,
                    },
            };
    }

    /// <summary>
    /// Forwards the request through the model's callback, which the view subscribes to in
    /// OnModelCreated; nothing happens if no one is subscribed.
    /// </summary>
    public virtual void ShowLeaderboardEvent()
    {
        var model = this.Model as UICityWindowModel;

        if (model.OnShowLeaderboardEvent != null)
            model.OnShowLeaderboardEvent();
    }

    #endregion

    #region Heroes Room

    public virtual void ShowHeroesShopButtonEvent()
    {
        Debug.Log("ShowHeroesShopButtonEvent");

        IWUIManager.Instance.ShowWindow("HeroesDepartmentWindow");
    }

    public virtual void SettingsButtonEvent()
    {
        IWUIManager.Instance.ShowWindow("SettingsWindow");
    }

    #endregion


    /// <summary>
    /// Volume follows zoom with a small offset, e.g. zoom 0.5 gives volume 0.55; this runs only
    /// while both the sound and the scroller are set.
    /// </summary>
    protected virtual void Update()
    {
        if (this.cachedAmbientSound != null && this.mapCameraScroller != null)
            this.cachedAmbientSound.Volume = this.mapCameraScroller.CurrentZoom + 0.05F;
    }
}
