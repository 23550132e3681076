/*
 * Spawns a crosswalk from the pool and shows it in place of the street's center road lines.
 * OnEnable and Create each fetch the active street's road-lines controller. Create builds the
 * pooled instance once, placed and inactive. Show activates it and hides the center lines. Hide is
 * empty; CrosswalkProcessNode turns the lines back on when the crosswalk's end animation exits.
 */
using BehaviourMachine;
using DG.Tweening;
using UnityEngine;

public class SpawnCrosswalkNode : ActionNode 
{
    [SerializeField]
    public Transform crosswalkPrefab;

    [SerializeField]
    public Vector2 crosswalkSpawnPosition;
    private RoadLinesController cachedRoadLinesController;
    private BonusController bonusController;

    private Transform crosswalkInstance;

    public override Status Update () 
    {
        return Status.Running;
    }

    public override void Awake () 
    {
        this.bonusController = base.self.GetComponent<BonusController>();
    }

    public override void OnEnable () 
    {
        cachedRoadLinesController = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.RoadDividingStrips;
    }

    public override void OnDisable () 
    {
    }

    public override void Start () 
    {
        Create ();
        Show ();
    }

    public override void End () 
    {
        Hide ();
    }
    public virtual void Create()
    {
        if (crosswalkInstance == null)
        {
            crosswalkInstance = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<Transform>(crosswalkPrefab, true);
            crosswalkInstance.position = crosswalkSpawnPosition;
            crosswalkInstance.rotation = Quaternion.identity;
            // Left inactive so it appears only when Show runs.
            crosswalkInstance.gameObject.SetActive(false);
        }
        // Fetched again on every Create, so Show uses the current street's strips even when the
        // instance is reused.
        cachedRoadLinesController = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.RoadDividingStrips;
    }

    public virtual void Show () 
    {
        crosswalkInstance.gameObject.SetActive(true);
        // Hides the center lines while the crosswalk is shown.
        cachedRoadLinesController.CenterRoadLines.gameObject.SetActive(false);
    }

    public virtual void Hide () 
    {
    }
}
