/*
 * Tutorial step that waits for the current unit to reach its position, then starts a masked fade,
 * shows a hint view and enables the game-field manipulator. The step completes when the unit
 * begins to run. Update polls the unit controller each tick. On exit the step turns traffic
 * spawning off and hides the hint, the mask and the manipulator.
 */
using DG.Tweening;
using UnityEngine;
using BT = BehaviourMachine;

public class TutorialReadyToRunNode : BehaviourMachine.ActionNode
{
    #region Inspector

    [SerializeField]
    public BehaviourMachine.FsmEvent onCompleteEvent;

    [SerializeField]
    public UIMaskedFadeViewController maskedFadeViewController;

    [SerializeField]
    public Transform tutorialView;

    #endregion

    #region Fields

    private StreetController streetController;

    /// <summary>
    /// Set once the reveal has happened; OnEnable clears it so each activation reveals the hint
    /// once.
    /// </summary>
    private bool isReadyToRun;
    
    #endregion
    
    
    public TutorialReadyToRunNode()
    {
        
    }

    public override BT.Status Update()
    {
        // After the unit first reports reaching its position, later frames skip this block, so
        // OnReadyToRun is not re-run every tick.
        if (streetController.CurrentUnitController.IsReachedPosition() && !isReadyToRun)
        {
            isReadyToRun = true;
            OnReadyToRun();
        }

        return (BT.Status.Ready);
    }

    public override void Awake()
    {
        streetController = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController;
    }

    public override void OnEnable()
    {
        EventDispatcher.Instance.AddListener<UnitBeginRunEvent>(OnUnitBeginRunEventHandler);
        
        // Everything the reveal uses starts hidden, so none of it shows before the unit is in
        // place.
        streetController.GameFieldManipulator.gameObject.SetActive(false);
        maskedFadeViewController.gameObject.SetActive(false);
        isReadyToRun = false;
        tutorialView.gameObject.SetActive(false);
    }

    public override void OnDisable()
    {
        EventDispatcher.Instance.RemoveListener<UnitBeginRunEvent>(OnUnitBeginRunEventHandler);
        
        // Leaving this step turns traffic spawning off; TutorialRunNode turns it back on after the
        // third street crossing.
        streetController.ChangeSpawningState(false);
        
        streetController.GameFieldManipulator.gameObject.SetActive(false);
        tutorialView.gameObject.SetActive(false);
        maskedFadeViewController.gameObject.SetActive(false);
    }

    public override void Start()
    {
        
    }

    public override void End()
    {
        
    }
    
    
    
    #region API

    protected virtual void OnReadyToRun()
    {
        maskedFadeViewController.gameObject.SetActive(true);
        // The mask is centred on (0.47, 0.6) over 0.8 seconds. The view and the manipulator hidden
        // in OnEnable are then shown.
        maskedFadeViewController.FadeTo(new Vector2(0.47f, 0.6f), 0.8f);
        tutorialView.gameObject.SetActive(true);
        streetController.GameFieldManipulator.gameObject.SetActive(true);
    }

    #endregion
    
    #region Handlers

    protected virtual void OnUnitBeginRunEventHandler(UnitBeginRunEvent unitBeginRunEvent)
    {
        blackboard.SendEvent(onCompleteEvent.id);
    }

    #endregion
}
