/*
 * Builds and runs one street session. Init picks a street prefab from the active order's region
 * level and scatters puddles, sparrows and a seagull with random paths. Awake indexes the spawner
 * components on the same object by road object type and gives each one a reference back here.
 * Global unit and bonus events turn spawning on and off through ChangeSpawningState, and a unit's
 * death also schedules an ambulance after a configured delay. StartPlay and revive both swap in a
 * pooled unit controller for the profile's selected unit type and give it fresh default stats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StreetController : IWBaseMonoBehaviour
{
    #region ConstVariables
    private const float ENERGY_COEFF = 2.0f;
    #endregion

    #region ExposedVariables
    [SerializeField]
    private RoadObjectController carAmbulancePrefab;

    [SerializeField]
    private CoreObjectController taxiBonusControllerPrefab;

    [SerializeField]
    private List<RoadLineController> roadLineControllers;

    [SerializeField]
    private RoadLinesController roadDividingStrips;

    /// <summary>
    /// Serialized, so the starting spawning state can be set in the inspector. ChangeSpawningState
    /// only starts spawners when this is false.
    /// </summary>
    [SerializeField]
    private bool isSpawning;

    [SerializeField]
    private GameFieldManipulator gameFieldManipulator;
    #endregion

    #region PublicVariables
    /// <summary>
    /// Set by UpdateUnit and null until the first StartPlay or revive; the Carnival deactivation
    /// handler checks for that null.
    /// </summary>
    public UnitController CurrentUnitController { get; set; }

    public RoadLinesController RoadDividingStrips
    {
        get
        {
            return this.roadDividingStrips;
        }
        set
        {
            this.roadDividingStrips = value;
        }
    }

    public List<RoadLineController> RoadLineControllers
    {
        get
        {
            return roadLineControllers;
        }
        set
        {
            roadLineControllers = value;
        }
    }

    public GameFieldManipulator GameFieldManipulator
    {
        get
        {
            return gameFieldManipulator;
        }
        set
        {
            gameFieldManipulator = value;
        }
    }
    #endregion

    #region PrivateVariables
    /// <summary>
    /// Built in Awake with one spawner per road object type. GetSpawnerByType, ChangeSpawningState
    /// and PauseSpawningForTime all read it, so they need Awake to have run first.
    /// </summary>
    private Dictionary<RoadObjectType, IRoadObjectSpawner> cachedSpawners;

    /// <summary>
    /// Elapsed seconds, advanced each frame in Update.
    /// </summary>
    private float currentTime;
    #endregion

    #region Methods

    public virtual void Init()
    {
        GenerateEnvironment();
    }

    protected virtual void GenerateEnvironment()
    {
        Debug.Log("[Session] " + string.Format("create street"));
        // Looks up the region of the active session's current order, so an active session with an
        // order must exist before Init runs.
        Region region = IWService<RegionService, RegionManager>.Instance.Manager.GetStorageItem(IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.RegionUid);

        // Levels above 5 get a random street prefab from 1 to 5, since the int Random.Range
        // excludes 6. Lower levels are clamped: level 0 loads street.1 and level 3 loads street.3.
        if(region.RegionLevel > 5)
        {
            var resourceLink = IWSingletonScriptable<IWResourcesManager>.Instance.LoadResource<IWResource>(string.Format("res/street.{0}", UnityEngine.Random.Range(1, 6)));
            // The instantiated street becomes the session's StreetView, which the sparrow step
            // below searches for anchors.
            IWService < GameSessionService, GameSessionController>.Instance.Manager.StreetView = (GameObject.Instantiate(resourceLink.resourceLink, Vector3.zero, Quaternion.identity)as GameObject).transform;
        }
        else
        {
            var resourceLink = IWSingletonScriptable<IWResourcesManager>.Instance.LoadResource<IWResource>(string.Format("res/street.{0}", Mathf.Clamp(region.RegionLevel, 1, 5)));
            IWService<GameSessionService, GameSessionController>.Instance.Manager.StreetView = (GameObject.Instantiate(resourceLink.resourceLink, Vector3.zero, Quaternion.identity) as GameObject).transform;
        }

        float randomValue = UnityEngine.Random.Range(0f, 1f);

        // Puddles appear in about 70% of sessions; when they do, 1 to 3 are created from the pool.
        if (randomValue > 0.3f)
        {
            int puddlesCount = UnityEngine.Random.Range(1, 4);
            for (int i = 0; i < puddlesCount; i++)
            {
                // Each puddle sits on the x of a random lane. Lanes can repeat, and the lane list
                // must not be empty.
                RoadLineController roadLineController = roadLineControllers[UnityEngine.Random.Range(0, roadLineControllers.Count)];
                CoreObjectController puddleObjectController = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<CoreObjectController>("env.puddle.controller", true);
                float x = roadLineController.CachedTransform.position.x;
                // The vertical offset from the street's y is in -5..5 plus the loop index, so each
                // later puddle's range shifts up by one unit.
                float y = UnityEngine.Random.Range(-5f, 5f) + i;
                float z = CachedTransform.position.z;
                float scale = UnityEngine.Random.Range(0.8f, 0.4f);
                puddleObjectController.CachedTransform.position = new Vector3(x, CachedTransform.position.y + y, z);
                puddleObjectController.ViewAnchor.localScale = new Vector3(scale, scale, scale);
            }
        }

        float spaarowRandVal = UnityEngine.Random.Range(0f, 1f);
        // Sparrows appear in about 90% of sessions.
        if (spaarowRandVal > 0.1f)
        {
            CoreObjectController puddleObjectController = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<CoreObjectController>("env.sparrows.controller", true);
            SparrowAnchors sparrowAnchors = IWService<GameSessionService, GameSessionController>.Instance.Manager.StreetView.GetComponentInChildren<SparrowAnchors>();
            // Without SparrowAnchors in the street view, the sparrows keep whatever position the
            // pool gave them.
            if (sparrowAnchors != null)
            {
                puddleObjectController.CachedTransform.position = sparrowAnchors.GetRandomAnchor().position;
            }
        }

        float seagullRandVal = UnityEngine.Random.Range(0f, 1f);
        // Range(0f, 1f) can return 0, so the seagull is skipped only when the roll is exactly 0.
        if (seagullRandVal > 0.0f)
        {
            SeagullController seagullController = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<SeagullController>("env.seagull.controller", true);
            List<Vector3[]> pathes = new List<Vector3[]>();
            int pathsCount = 20;
            for(int i = 0; i < pathsCount; i++)
            {
                // Sign returns 1 for zero or positive values and -1 for negatives, so each path
                // crosses either left-to-right or right-to-left.
                float randomDirection = Mathf.Sign(UnityEngine.Random.Range(-1f, 1f));
                float lerpY = UnityEngine.Random.Range(-9f, 9f);
                float lerpYEnd = UnityEngine.Random.Range(-9f, 9f);
                // A two-point path crosses from x=-10 to x=10 at random heights in -9..9, at z=-5.
                // For example, direction -1 gives (10, y0, -5) to (-10, y1, -5).
                Vector3[] path = new Vector3[2] {
                    new Vector3(-10f * randomDirection, lerpY, -5f),
                    new Vector3(10f * randomDirection, lerpYEnd, -5f)
                };
                pathes.Add(path);
            }
            // Hands all 20 paths to the seagull, which picks one at random for each flight.
            seagullController.Init(pathes);
        }
    }

    protected virtual void Awake()
    {
        // Only spawners on this same GameObject are found.
        IRoadObjectSpawner[] spawners = GetComponents<IRoadObjectSpawner>();
        this.cachedSpawners = new Dictionary<RoadObjectType, IRoadObjectSpawner>();
        foreach (IRoadObjectSpawner spawner in spawners)
        {
            // Dictionary.Add throws on a second spawner with the same type, so each type may
            // appear only once.
            this.cachedSpawners.Add(spawner.SpawnRoadObjectType, spawner);
            spawner.Init(this);
        }
    }

    /// <summary>
    /// Logs and returns null when no spawner of that type was registered in Awake, so callers must
    /// handle null.
    /// </summary>
    public virtual IRoadObjectSpawner GetSpawnerByType(RoadObjectType roadObjectType)
    {
        if (this.cachedSpawners.ContainsKey(roadObjectType))
        {
            return this.cachedSpawners[roadObjectType];
        }
        else
        {
            Debug.Log("[street.controller] no spawners with type: " + roadObjectType);
        }
        return null;
    }

    public void OnEnable()
    {
        EventDispatcher.Instance.AddListener<UnitDeadEvent>(OnUnitDeadEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.AddListener<UnitReviveEvent>(OnUnitReviveEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.AddListener<UnitReciveDamageEvent>(OnUnitReciveDamageEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.AddListener<BonusActivatedEvent>(OnBonusActivatedEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.AddListener<BonusDeactivatedEvent>(OnBonusDeactivatedEventHandler, ListnerPriority.Normal);
        // Begin-run is the only subscription at High priority, and its RemoveListener below uses
        // the same priority so the removal matches.
        EventDispatcher.Instance.AddListener<UnitBeginRunEvent>(OnUnitBeginRunEventHandler, ListnerPriority.High);
        EventDispatcher.Instance.AddListener<UnitSlowDownStartEvent>(OnUnitSlowDownStartEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.AddListener<UnitSlowDownEndEvent>(OnUnitSlowDownEndEventHandler, ListnerPriority.Normal);
    }

    public void OnDisable()
    {
        EventDispatcher.Instance.RemoveListener<UnitDeadEvent>(OnUnitDeadEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.RemoveListener<UnitReviveEvent>(OnUnitReviveEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.RemoveListener<UnitReciveDamageEvent>(OnUnitReciveDamageEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.RemoveListener<BonusActivatedEvent>(OnBonusActivatedEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.RemoveListener<BonusDeactivatedEvent>(OnBonusDeactivatedEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.RemoveListener<UnitBeginRunEvent>(OnUnitBeginRunEventHandler, ListnerPriority.High);
        EventDispatcher.Instance.RemoveListener<UnitSlowDownStartEvent>(OnUnitSlowDownStartEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.RemoveListener<UnitSlowDownEndEvent>(OnUnitSlowDownEndEventHandler, ListnerPriority.Normal);
    }

    protected virtual void OnUnitSlowDownStartEventHandler(UnitSlowDownStartEvent unitSlowDownStartEvent)
    {
        UpdateRoadLines(true);
    }

    protected virtual void OnUnitSlowDownEndEventHandler(UnitSlowDownEndEvent unitSlowDownEndEvent)
    {
        UpdateRoadLines(false);
    }

    /// <summary>
    /// Hook for subclasses that receives true at slow-down start and false at its end. It does
    /// nothing here.
    /// </summary>
    protected virtual void UpdateRoadLines(bool isSlowDown)
    {
    }

    protected virtual void OnUnitBeginRunEventHandler(UnitBeginRunEvent unitBeginRunEvent)
    {
        ChangeSpawningState(true);
    }

    private void OnBonusActivatedEventHandler(BonusActivatedEvent bonusActivatedEvent)
    {
        // A Carnival bonus halts spawning while it is active.
        if (bonusActivatedEvent.CurrentBonusController.CurrentBonus.BonusType == BonusType.Carnival)
        {
            ChangeSpawningState(false);
        }
    }

    private void OnBonusDeactivatedEventHandler(BonusDeactivatedEvent bonusDeactivatedEvent)
    {
        if (bonusDeactivatedEvent.CurrentBonusController.CurrentBonus.BonusType == BonusType.Carnival)
        {
            // Spawning resumes only if a unit exists and isn't dead, so a Carnival ending after
            // death doesn't restart it.
            if (CurrentUnitController != null && !CurrentUnitController.CurrentUnit.IsDead)
            {
                ChangeSpawningState(true);
            }
        }
    }

    private void OnUnitReciveDamageEventHandler(UnitReciveDamageEvent unitReciveDamageEvent)
    {
    }

    private void OnUnitDeadEventHandler(UnitDeadEvent unitDeadEvent)
    {
        // Spawning stops at once; the ambulance appears after the configured AmbulanceComeDelay
        // seconds.
        ChangeSpawningState(false);
        StartCoroutine(AmbulanceGenerateDelay(IWService<ConfigService, RRConfig>.Instance.Manager.AmbulanceComeDelay));
    }

    private IEnumerator AmbulanceGenerateDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        GenerateAmbulance();
    }

    private void OnUnitReviveEventHandler(UnitReviveEvent unitReviveEvent)
    {
        // Same unit setup as StartPlay: a pooled controller for the selected unit type, given
        // fresh default stats.
        UnitController unitController = UpdateUnit(IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.SelectedUnit);
        unitController.CurrentUnit = GetDefaultUnitConfig();
    }

    public virtual void GenerateAmbulance()
    {
        RoadObjectController ambulanceController = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<RoadObjectController>(carAmbulancePrefab, true);
        // The ambulance is parented to the street and placed 15 units below its origin in local
        // space, with no local rotation.
        ambulanceController.CachedTransform.SetParent(CachedTransform);
        ambulanceController.CachedTransform.localPosition = Vector3.zero + Vector3.down * 15f;
        ambulanceController.CachedTransform.localRotation = Quaternion.identity;
    }

    public virtual void GenerateTaxi()
    {
        // Creates the taxi from the pool; the returned controller isn't kept here.
        CoreObjectController taxiObject = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<CoreObjectController>(taxiBonusControllerPrefab, true);
    }

    public virtual UnitController CreateUnit(UnitType unitType)
    {
        UnitStorageItem unitsStorageItem = IWService<UnitsService, IUnitsStorageManager>.Instance.Manager.GetUnitsItemByType(unitType);
        // The storage item's ResourceUid names the pooled prefab to create.
        UnitController unit = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<UnitController>(unitsStorageItem.ResourceUid, true);
        return unit;
    }

    public virtual UnitController UpdateUnit(UnitType unitType)
    {
        // There are three cases. With no current unit, one is created. With the same type but an
        // inactive object, a new one is created without returning the old one. In every other
        // case, including the same type still active, the old controller goes back to the pool
        // first.
        if (CurrentUnitController == null)
        {
            CurrentUnitController = CreateUnit(unitType);
        }
        else
        {
            
            if (((unitType == CurrentUnitController.CurrentUnitType)) &&
                !CurrentUnitController.gameObject.activeSelf)
            {
                CurrentUnitController = CreateUnit(unitType);
            }
            else
            {
                UnitController previousUnitController = CurrentUnitController;
                IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(previousUnitController);
                CurrentUnitController = CreateUnit(unitType);
            }
        }
        return CurrentUnitController;
    }

    protected virtual void Update()
    {
        currentTime += Time.deltaTime;
    }

    public virtual void StartPlay()
    {
        UnitController unitController = UpdateUnit(IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.SelectedUnit);
        unitController.CurrentUnit = GetDefaultUnitConfig();
        // Replaces the serialized strips reference with the first RoadLinesController found in the
        // scene, which is null if none exists.
        this.roadDividingStrips = UnityEngine.Object.FindObjectOfType<RoadLinesController>();
    }

    public virtual Unit GetDefaultUnitConfig()
    {
        // Each call builds a new Unit, so revive and StartPlay never share mutable stats. It
        // starts with health 100, speed 5.5 and energy 1 of 4.
        Unit unit = new Unit
        {
            MaxHealth = 100,
            Health = 100,
            MaxSpeed = 5.5f,
            Speed = 5.5f,
            EnergyUpSpeed = 3f,
            EnergyDownSpeed = 2.548f,
            MaxEnergy = 4.0f,
            Energy = 1,
            MaxWaitingTime = 0.02f,
            HealthRegenAmount = 30,
            HealthRegenDelay = 4
        };
        return unit;
    }

    public virtual void StopPlay()
    {
        ChangeSpawningState(false);
    }

    public virtual bool IsCanSpawn()
    {
        return isSpawning;
    }

    public virtual void ChangeSpawningState(bool state)
    {
        // True only when going from off to on. Off to on starts every spawner; on to on does
        // nothing; either direction to off only updates the flag.
        bool startSpawning = !isSpawning && (isSpawning != state);
        if (startSpawning)
        {
            foreach (KeyValuePair<RoadObjectType, IRoadObjectSpawner> keyValuePair in this.cachedSpawners)
            {
                keyValuePair.Value.StartSpawning();
            }
        }
        // Turning spawning off only clears the flag read by IsCanSpawn; no spawner method is
        // called.
        isSpawning = state;
    }

    public virtual void PauseSpawningForTime(float delay)
    {
        // Forwards the same delay to every registered spawner.
        foreach (KeyValuePair<RoadObjectType, IRoadObjectSpawner> keyValuePair in this.cachedSpawners)
        {
            keyValuePair.Value.PauseSpawn(delay);
        }
    }

    public virtual RoadLineController GetRoadLineAtIndex(int index)
    {
        // The index is clamped into the list: with 3 lanes, 5 gives lane 2 and -1 gives lane 0. An
        // empty list throws for any index.
        return RoadLineControllers[Mathf.Clamp(index, 0, RoadLineControllers.Count - 1)];
    }
    #endregion
}
