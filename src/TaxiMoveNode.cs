/*
 * Plays the taxi's drive-through as one DOTween sequence on Start. The taxi drives off with the
 * current unit and the session is credited 30 streets. The taxi then returns to drop off the
 * selected unit, leaves, and is returned to the pool. Each step reads the street controller from
 * the session service at the moment it runs, so it acts on whichever unit is current then. The
 * camera zoomer is found in OnEnable and used partway through.
 */
using UnityEngine;
using BehaviourMachine;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

public class TaxiMoveNode : ActionNode {

    #region Properties
    [SerializeField]
    public FsmEvent OnTaxiComeEvent;
    #endregion

    #region Fields
    private CoreObjectController coreObjectController;
    private GameCameraZoomer gameCameraZoomer;
    #endregion

    #region Methods
    public override Status Update() {
        return Status.Running;
    }

    public override void Awake() {
        coreObjectController = self.GetComponent<CoreObjectController>();
    }

    public override void OnEnable() {
        gameCameraZoomer = IWService<GameSessionService, GameSessionController>.Instance.Manager.GameCamera.GetComponent<GameCameraZoomer>();
    }

    public override void OnDisable() {
    }

    public override void Start() {
        // Timeline: the first callback runs at 0 s, the inserted move drives to x 12 until 2.5 s,
        // then the taxi jumps to x -12 and the camera zooms. After a 0.1 s pause it drives to x -4
        // until 3.6 s, then the door opens and the unit is swapped. After a 0.7 s pause it drives
        // back to x -12 until 5.3 s, and then the bonus is deactivated.
        DOTween.Sequence().
            AppendCallback(() => {
                // Crediting the streets before UnitCrossStreetEvent means code run by that call
                // already sees the raised count.
                IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.CurrentStreetsAmount += 30;
                IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.CurrentUnitController.UnitCrossStreetEvent();
                coreObjectController.RootAnimator.SetTrigger("Move");
            }).
            Insert(0f, this.coreObjectController.CachedTransform.DOMoveX(12f, 2.5f).SetEase(Ease.Linear)).
            AppendCallback(() => {
                // The jump places the taxi at x -12 so the return drive enters from that side.
                this.coreObjectController.CachedTransform.position = new Vector3(-12f, 0f, 0f);
            }).
            AppendCallback(() => {
                gameCameraZoomer.ZoomIn(new Vector3(-4.5f, 0f), 1.3f, 1f, Ease.Linear);
            }).
            AppendInterval(0.1f).
            Append(this.coreObjectController.CachedTransform.DOMoveX(-4f, 1f).SetEase(Ease.OutQuad)).
            AppendCallback(() => {
                coreObjectController.RootAnimator.SetTrigger("OpenDoor");
            }).
            AppendCallback(() => {
                // This runs with the door open: the selected unit replaces the current one and is
                // placed at its StartPosition, and clearing IsManualControl hands control back.
                IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.UpdateUnit(ProfileService.Current.SelectedUnit);
                IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.CurrentUnitController.CachedTransform.position = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.CurrentUnitController.StartPosition;
                IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.CurrentUnitController.IsManualControl = false;
            }).
            AppendInterval(0.7f).
            AppendCallback(() => {
                coreObjectController.RootAnimator.SetTrigger("Come");
            }).
            Append(this.coreObjectController.CachedTransform.DOMoveX(-12f, 1f).SetEase(Ease.OutQuad)).
            AppendCallback(() => {
                BonusDeactivatedEvent bonusDeactivatedEvent = new BonusDeactivatedEvent();
                Bonus bonus = IWService<BonusService, IBonusStorageManager>.Instance.Manager.GetBonusItemByType(BonusType.Taxi).BonusConfig;
                bonusDeactivatedEvent.CurrentBonusController = IWService<GameSessionService, GameSessionController>.Instance.Manager.GetActiveBonusController(BonusType.Taxi);
                EventDispatcher.Instance.Raise(bonusDeactivatedEvent);
                // The taxi itself goes back to the pool last, after the deactivation event has
                // been raised.
                IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(this.coreObjectController);
            });
    }

    public override void End() {
    }
    #endregion
}
