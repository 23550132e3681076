/*
 * Boots the game scene. It waits for a shared Initilizer to finish, then, under a loading screen,
 * sets up a game session, spawns a street chosen by region level, shows the game field window and
 * starts the session. Short waits space out these steps, and the first-run tutorial is launched
 * last if it is not yet complete.
 */
using UnityEngine;
using System.Collections;
using System;

public class SceneInitilizer : MonoBehaviour
{

    protected virtual void Awake()
    {
        Application.targetFrameRate = 50;
		QualitySettings.vSyncCount = 1;
    }

	protected virtual void Start () {
        Initilizer initilizer = FindObjectOfType<Initilizer>();
        // Without an existing Initilizer, one is created from resources and scene setup waits for
        // its completion event; otherwise setup runs at once.
        if(initilizer == null)
        {
            initilizer = IWSingletonScriptable<IWResourcesManager>.Instance.Create<Initilizer>("scene.initilizer");
            initilizer.OnInitCompleteEvent += () =>
            {
                InitSceneObjects();
            };
        }
        else
        {
            InitSceneObjects();
        }
	}

    protected virtual void InitSceneObjects()
    {
        UILoadingWindowController.ShowLoading(false);
        StartCoroutine(LoadingUICoroutine());
    }

    IEnumerator LoadingUICoroutine()
    {
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(LoadingEndCoroutine());
    }

    IEnumerator LoadingEndCoroutine()
    {
        // Seeds Unity's random generator from the rounded seconds since start, then frees unused
        // assets and runs a collection before building the session.
        UnityEngine.Random.seed = Mathf.RoundToInt(Time.time);
        Resources.UnloadUnusedAssets();
        GC.Collect();

        yield return new WaitForSeconds(0.2F);

        StreetController streetController = FindObjectOfType<StreetController>();

        GameSessionController gameSessionController = new GameObject("game.session").AddComponent<GameSessionController>();
        GameSessionService.Instance.SetManager(gameSessionController);

        GameSession gameSession = new GameSession();
        gameSession.CurrentOrder = OrderService.Instance.Manager.SelectedOrder;
        // Falls back to the start order when none is selected; either way the order is restarted
        // before the session controller is initialized.
        if(gameSession.CurrentOrder == null)
        {
            gameSession.CurrentOrder = OrderService.Instance.Manager.GetStartOrder();
        }
        gameSession.CurrentOrder.RestartOrder();
        gameSessionController.Init(gameSession, streetController, ProfileService.Instance.Manager.Profile);

        Region currentRegion = RegionService.Instance.Manager.GetStorageItem(gameSession.CurrentOrder.RegionUid);
        // Levels above 5 pick a random street from 1 to 5, since integer Random.Range excludes its
        // upper bound. Lower levels are clamped, so level 3 loads res/street.3 and level 0 loads
        // res/street.1.
        if (currentRegion.RegionLevel > 5)
        {
            var streetLinker = IWSingletonScriptable<IWResourcesManager>.Instance.LoadResource<IWResource>(string.Format("res/street.{0}", UnityEngine.Random.Range(1, 6)));
            Instantiate(streetLinker.resourceLink, Vector3.zero, Quaternion.identity);
        }
        else
        {
            var streetLinker = IWSingletonScriptable<IWResourcesManager>.Instance.LoadResource<IWResource>(string.Format("res/street.{0}", Mathf.Clamp(currentRegion.RegionLevel, 1, 5)));
            Instantiate(streetLinker.resourceLink, Vector3.zero, Quaternion.identity);
        }


        yield return new WaitForSeconds(0.2F);

        IWUIManager.Instance.ShowWindow("GameFieldWindow");

        UILoadingWindowController.CloseLoading(true);

        yield return new WaitForSeconds(0.2F);

        gameSessionController.StartSession();

        if(TutorialService.Instance.Manager.IsTutorialComplete("FirstRun") == false)
        {
            TutorialController tutorialController = TutorialService.Instance.Manager.CreateTutorial("FirstRun");
            tutorialController.LaunchTutorial("FirstRun");
        }
    }

	
}
