/*
 * Begins the taxi pick-up. On Start it puts the street's current unit back at its StartPosition
 * and sets IsManualControl on it, then sends OnTaxiComeEvent to move the state machine on.
 */
using UnityEngine;
using BehaviourMachine;
using DG.Tweening;

public class TaxiComeNode : ActionNode {

    #region Properties
    [SerializeField]
    public FsmEvent OnTaxiComeEvent;
    #endregion

    #region Fields
    private CoreObjectController coreObjectController;
    #endregion

    #region Methods
    public override Status Update() {
        return Status.Running;
    }

    public override void Awake() {
        coreObjectController = self.GetComponent<CoreObjectController>();
    }

    public override void OnEnable() {
    }

    public override void OnDisable() {
    }

    public override void Start() {
        IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.CurrentUnitController.CachedTransform.position = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.CurrentUnitController.StartPosition;
        IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.CurrentUnitController.IsManualControl = true;
        // The event is sent from a DOTween sequence callback, so it fires when the tween engine
        // plays the sequence rather than inside Start itself.
        DOTween.Sequence().
            AppendCallback(() => { this.blackboard.SendEvent(OnTaxiComeEvent.id); });
    }

    public override void End() {
    }
    #endregion
}
