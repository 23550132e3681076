/*
 * Drives the carnival object along the street, moves the camera with it, and ends the carnival
 * when the object passes its target or the unit dies. OnEnable sets a route to the point mirrored
 * across y = 0 and scales speed from the Carnival bonus durations. It also schedules a zoom-in and
 * then camera follow on a sequence with self as its id. Each frame, Update moves or stops the
 * object, checks arrival, and follows it with the camera. EndCarnival kills the sequence, resets
 * the zoom and returns the object to the pool.
 */
using BehaviourMachine;
using DG.Tweening;
using UnityEngine;

public class CarnivalProcessNode : ActionNode 
{
    private CoreObjectMoveController coreObjectMoveController;
    private GameCameraZoomer gameCameraZoomer;

    private bool isCameraFollow;
    private bool isReachedPosition;

    /// <summary>
    /// Base speed, scaled in OnEnable by DefaultDuration / Duration.
    /// </summary>
    private float carnivalSpeed = 3.5f;

    public override Status Update () 
    {
        // Keeps running without touching the session while no manager exists.
        if (IWService<GameSessionService, GameSessionController>.Instance.Manager == null)
        {
            return Status.Running;
        }

        if (IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.CurrentUnitController.CurrentUnit.IsDead)
        {
            // Stop only sets the speed coefficient to 0; velocity changes only through Move in the
            // other branch.
            coreObjectMoveController.Stop();
        }
        else
        {
            coreObjectMoveController.SpeedUp();
            coreObjectMoveController.Move();    
        }
            
        // The flag makes arrival call EndCarnival once per enable.
        if (coreObjectMoveController.IsReachedPosition() && !isReachedPosition) 
        {
            isReachedPosition = true;
            EndCarnival();
        }

        if (isCameraFollow) 
        {
            gameCameraZoomer.Follow(coreObjectMoveController.CachedTransform.position);
        }
        
        // This death check does not read isReachedPosition, so it calls EndCarnival on every frame
        // the unit is dead.
        if(IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.CurrentUnitController.CurrentUnit.IsDead)
            EndCarnival();

        return Status.Running;
    }

    public override void Awake () 
    {
        this.coreObjectMoveController = base.self.GetComponent<CoreObjectMoveController>();
    }

    public override void OnEnable () 
    {
        gameCameraZoomer = IWService<GameSessionService, GameSessionController>.Instance.Manager.GameCamera.GetComponent<GameCameraZoomer>();

        isCameraFollow = false;
        isReachedPosition = false;

        EventDispatcher.Instance.AddListener<BonusDeactivatedEvent>(this.OnBonusDeactivatedEventHanlder);
        EventDispatcher.Instance.AddListener<BonusEndingEvent>(this.OnBonusEndingEventHandler);
        EventDispatcher.Instance.AddListener<UnitDeadEvent>(this.OnUnitDeadEventHandler);
        // Keeps x and negates y: from (2, 6) the route ends at (2, -6).
        coreObjectMoveController.SetRoute(new Vector2(coreObjectMoveController.CachedTransform.position.x, -coreObjectMoveController.CachedTransform.position.y));
        BonusController controller = IWService<GameSessionService, GameSessionController>.Instance.Manager.GetActiveBonusController(BonusType.Carnival);
        // Example: DefaultDuration 10 and Duration 5 give 10 * 3.5 / 5 = 7, so a longer bonus
        // moves more slowly.
        coreObjectMoveController.Speed = controller.CurrentBonus.DefaultDuration * carnivalSpeed / controller.CurrentBonus.Duration;

        // The same ratio inverted: Duration 5 and DefaultDuration 10 give a zoom at 0.5 s and
        // follow from 1.0 s. Multiplying by 1f keeps the division in floating point.
        float timeStartZoomIn = controller.CurrentBonus.Duration * 1f / controller.CurrentBonus.DefaultDuration;
        float timeEndZoomIn = controller.CurrentBonus.Duration * 2f / controller.CurrentBonus.DefaultDuration;
        Sequence show = DOTween.Sequence()
            .InsertCallback(timeStartZoomIn, () =>
            {
                gameCameraZoomer.ZoomIn(coreObjectMoveController.CachedTransform.position, 1.3f, 1.5f,Ease.InBack);
            })
            .InsertCallback(timeEndZoomIn, () =>
            {
                isCameraFollow = true;
            }).SetId(self);
    }

    public override void OnDisable () 
    {
        EventDispatcher.Instance.RemoveListener<BonusDeactivatedEvent>(this.OnBonusDeactivatedEventHanlder);
        EventDispatcher.Instance.RemoveListener<BonusEndingEvent>(this.OnBonusEndingEventHandler);
        EventDispatcher.Instance.RemoveListener<UnitDeadEvent>(this.OnUnitDeadEventHandler);
        DOTween.Kill(self);
    }

    public override void Start () 
    {
    }

    public override void End () 
    {
    }

    protected virtual void OnUnitDeadEventHandler (UnitDeadEvent unitDeadEvent)
    {
    }

    protected virtual void OnBonusDeactivatedEventHanlder (BonusDeactivatedEvent bonusDeactivatedEvent) 
    {
        // Beyond filtering out other bonus types, this handler takes no action.
        if (bonusDeactivatedEvent.CurrentBonusController.CurrentBonus.BonusType != BonusType.Carnival)
        {
            return;
        }
    }

    protected virtual void OnBonusEndingEventHandler (BonusEndingEvent bonusEndingEvent) 
    {
        if (bonusEndingEvent.CurrentBonusController.CurrentBonus.BonusType != BonusType.Carnival)
        {
            return;
        }
        // The ending warning stops camera follow and zooms back, with 2 passed as the zoom
        // argument.
        isCameraFollow = false;
        gameCameraZoomer.ZoomDefault(2f);
    }
    
    protected virtual void EndCarnival()
    {
        // Kills the zoom and follow callbacks so they cannot fire after the object is returned.
        DOTween.Kill(self);
        isCameraFollow = false;
        isReachedPosition = true;
        gameCameraZoomer.ZoomDefault(1f);
        IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(self);
    }
}
