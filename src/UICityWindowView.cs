/*
 * Displays the city window: the selected unit card, a region info list, reward panels and cloud
 * particles. InitView must run first, because it finds the unit card controller that UpdateView
 * and OnViewShow rely on. On each show, the view rebuilds the region list and drops the top panel
 * in. A timed sequence then zooms the map and slides the unit card up. UpdateView swaps the unit
 * card with a slide out and back whenever the profile's selected unit has changed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// Класс View City.
/// </summary>
public class UICityWindowView : IWUIWindowView
{
    #region UI

    [SerializeField]
    private List<ParticleSystem> cloudsParticles;

    [SerializeField]
    private RectTransform topPanelAnchor;

    [SerializeField]
    private UIRegionContainer regionInfoContainer;

    [SerializeField]
    private RectTransform unitAnchor;

    [SerializeField]
    private UIKongRewardViewController kongRewardViewController;

    [SerializeField]
    private UIFBRewardViewController fbRewardViewController;

    [SerializeField]
    private UICoinsRewardViewController coinsRewardViewController;

    #endregion

    /// <summary>
    /// Found under unitAnchor in InitView; it stays null until then.
    /// </summary>
    private UIUnitItemViewController unitItemViewController;
    private readonly float leaderboardPanelOffset = 850F;
    private Vector2 defaultLeaderboardPanelPosition;

    #region Methods

    public override void UpdateView(IWWindowModel model)
    {
        base.UpdateView(model);

        var windowModel = model as UICityWindowModel;

        // Compares the unit shown on the card with the profile's selected unit to choose between
        // an animated swap and an in-place refresh.
        if (this.unitItemViewController.CurrentEntity.CurrentUnitType != IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.SelectedUnit)
        {
            // Uses unitAnchor as the tween id, separate from the gameObject id used on show, so
            // this swap doesn't cancel the show sequence.
            DOTween.Kill(this.unitAnchor, false);
            var sequence = DOTween.Sequence();
            // The card drops 2048 units below its anchor in 0.5 s, its data changes while it is
            // off-screen, and it rises back in 0.5 s.
            sequence.Append(this.unitAnchor.DOAnchorPos(new Vector2(0F, -2048), 0.5F).SetEase(Ease.InExpo));
            sequence.AppendCallback(() =>
            {
                this.unitItemViewController.InitView(IWService<UnitsService, IUnitsStorageManager>.Instance.Manager.GetUnitsItemByType(IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.SelectedUnit));
            });
            sequence.Append(this.unitAnchor.DOAnchorPos(Vector2.zero, 0.5F).SetEase(Ease.OutExpo));
            sequence.SetId(this.unitAnchor);
        }
        else
            this.unitItemViewController.InitView(IWService<UnitsService, IUnitsStorageManager>.Instance.Manager.GetUnitsItemByType(IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.SelectedUnit));

        this.regionInfoContainer.UpdateItems(windowModel.RegionControllers);

        this.kongRewardViewController.UpdateView();
        this.fbRewardViewController.UpdateView();
        this.coinsRewardViewController.UpdateView();

    }

    public override void InitView(IWWindowModel model)
    {
        base.InitView(model);

        var windowModel = model as UICityWindowModel;
        // Takes the first UIUnitItemViewController under unitAnchor; the card must be a child of
        // that anchor.
        this.unitItemViewController = this.unitAnchor.GetComponentInChildren<UIUnitItemViewController>();
        this.unitItemViewController.InitView(IWService<UnitsService, IUnitsStorageManager>.Instance.Manager.GetUnitsItemByType(IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.SelectedUnit));

        // Region data comes from the scene, not from the controller, and is stored on the model
        // for later updates.
        windowModel.RegionControllers = FindObjectsOfType<RegionController>().ToList();
        this.regionInfoContainer.CreateItems(windowModel.RegionControllers);

        this.kongRewardViewController.UpdateView();
        this.fbRewardViewController.UpdateView();
        this.coinsRewardViewController.UpdateView();
    }

    public override void OnViewShow()
    {
        base.OnViewShow();

        var windowModel = this.Model as UICityWindowModel;

        // Rescans the scene and rebuilds the items, so regions added or removed since the last
        // show are picked up.
        windowModel.RegionControllers = FindObjectsOfType<RegionController>().ToList();

        this.regionInfoContainer.ClearItems();
        this.regionInfoContainer.CreateItems(windowModel.RegionControllers);

        this.regionInfoContainer.UpdateItems(windowModel.RegionControllers);

        // The top panel tween and the show sequence share the gameObject id, so this kill stops
        // both from an earlier show.
        DOTween.Kill(this.gameObject, false);
        // The top panel starts 2048 units above its anchor and eases down in 0.5 s; the card is
        // placed the same distance below, ready for the sequence.
        this.topPanelAnchor.anchoredPosition = new Vector2(0F, 2048);
        this.topPanelAnchor.DOAnchorPos(Vector2.zero, 0.5F).SetEase(Ease.OutExpo).SetId(this.gameObject);

        this.unitAnchor.anchoredPosition = new Vector2(0F, -2048);

        var sequence = DOTween.Sequence();

        // Waits about one frame before zooming, then picks a zoom target in order: active rival
        // marker, then last active region, then the camera's own position.
        sequence.AppendInterval(Time.deltaTime);
        sequence.AppendCallback(() =>
        {
            IWSingletonMonoBehaviour<MapController>.Instance.ZoomDefault(-1F);

            var rivalMarker = IWSingletonMonoBehaviour<MapController>.Instance.GetActiveRivalMarker();
            if (rivalMarker != null)
                IWSingletonMonoBehaviour<MapController>.Instance.ZoomIn(rivalMarker.CachedTransform.position, 1.2F, 1F, Ease.OutQuad);
            else
            {
                var lastRegionController = IWSingletonMonoBehaviour<MapController>.Instance.GetLastActiveRegionController();
                if (lastRegionController != null)
                    IWSingletonMonoBehaviour<MapController>.Instance.ZoomIn(lastRegionController.CachedTransform.position, 1.2F, 1F, Ease.OutQuad);
                else
                    IWSingletonMonoBehaviour<MapController>.Instance.ZoomIn(IWSingletonMonoBehaviour<MapController>.Instance.MapCamera.transform.position, 1.2F, 1F, Ease.OutQuad);
            }
        });

        // Timeline: the card is refreshed about 0.6 s after the zoom, rises by about 1.1 s, and
        // the cloud objects are re-activated about 1 s after that.
        sequence.AppendInterval(0.6F);

        sequence.AppendCallback(() =>
        {
            this.unitItemViewController.InitView(IWService<UnitsService, IUnitsStorageManager>.Instance.Manager.GetUnitsItemByType(IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.SelectedUnit));
        });

        sequence.Append(this.unitAnchor.DOAnchorPos(Vector2.zero, 0.5F).SetEase(Ease.OutExpo));

        sequence.AppendInterval(1F);
        sequence.AppendCallback(() =>
        {
            foreach (var particle in this.cloudsParticles)
            {
                particle.gameObject.SetActive(true);
            }
        });

        sequence.SetId(this.gameObject);

        // Clouds are started looping and then, at once, handed to FadeCloudsAnimation, which stops
        // emission and scatters what is already alive.
        foreach (var particle in this.cloudsParticles)
        {
            particle.gameObject.SetActive(true);
            particle.loop = true;
            particle.Play(true);
        }

        this.FadeCloudsAnimation();
    }


    public override void OnModelCreated(IWWindowModel model)
    {
        base.OnModelCreated(model);

        var windowModel = model as UICityWindowModel;
        windowModel.OnUpdateSocialUsers += this.OnUpdateSocialUsersEventHandler;
        windowModel.OnShowLeaderboardEvent += this.OnShowLeaderboardEventHandler;
    }

    #endregion


    #region Events

    private void OnUpdateSocialUsersEventHandler(List<SocialUser> socialUsers)
    {

    }

    private void OnShowLeaderboardEventHandler()
    {
    }

    #endregion

    /// <summary>
    /// For each cloud system, stops looping and emission, then pushes every live particle sideways
    /// by a random speed and cuts its remaining life to one second, so the existing clouds drift
    /// off and vanish.
    /// </summary>
    protected virtual void FadeCloudsAnimation()
    {
        foreach (var particle in this.cloudsParticles)
        {
            particle.loop = false;
            particle.Stop(true);

            //get the particles
            var ps = new ParticleSystem.Particle[particle.maxParticles];
            // GetParticles returns the live count n, which is at most the array size; only the
            // first n entries are edited and written back.
            int n = particle.GetParticles(ps);

            for (int i = 0; i < n; i++)
            {
                //add velocities
                ps[i].velocity += new Vector3(
                    Random.Range(-4f, 4f),
                    0F,
                    0F
                    );

                ps[i].lifetime = 1F;
            }
            //set them to the particle system
            particle.SetParticles(ps, n);
        }
    }
}
