/*
 * Slides the camera sideways to follow the current unit's horizontal progress during a session.
 * Starting a session caches that session's current UnitController and turns updating on, and a
 * unit's death turns it off. LateUpdate therefore does nothing before the first session or after a
 * death.
 */
using UnityEngine;

public class GameCameraParalax : IWBaseMonoBehaviour {

    #region Fields
    private UnitController unitController;
    [SerializeField]
    private Vector2 moveXRange;

    [SerializeField]
    private float percentX;

    private bool isUpdate;
    #endregion

    #region Methods
    protected virtual void OnEnable() {
        EventDispatcher.Instance.AddListener<GameSessionStartEvent>(OnGameSessionStartEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.AddListener<UnitDeadEvent>(OnUnitDeadEventHandler, ListnerPriority.Normal);
    }

    protected virtual void OnDisable() {
        EventDispatcher.Instance.RemoveListener<GameSessionStartEvent>(OnGameSessionStartEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.RemoveListener<UnitDeadEvent>(OnUnitDeadEventHandler, ListnerPriority.Normal);
    }

    protected virtual void OnUnitDeadEventHandler(UnitDeadEvent unitDeadEvent) {
        isUpdate = false;
    }

    protected virtual void OnGameSessionStartEventHandler(GameSessionStartEvent gameSessionStartEvent) {
        this.unitController = gameSessionStartEvent.GameSessionController.ActiveStreetController.CurrentUnitController;
        isUpdate = true;
    }

    protected virtual void LateUpdate() {
        if(!isUpdate) {
            return;
        }

        // Maps the unit's x from minus TargetPosition.x to plus TargetPosition.x onto 0 to 1. With
        // a target x of 5, an x of -5 gives 0, 0 gives 0.5 and 5 gives 1, and values outside that
        // span clamp.
        float weight = Mathf.Clamp01((this.unitController.CachedRigidbody2D.position.x + unitController.TargetPosition.x) / (unitController.TargetPosition.x * 2f));
        // The field is serialized, so the current weight shows in the Inspector.
        percentX = weight;
        float positionX = Mathf.Lerp(this.moveXRange.x, this.moveXRange.y, weight);
        // Each frame it covers a fraction deltaTime*2 of the remaining gap, so the camera eases
        // toward positionX rather than snapping to it.
        CachedTransform.localPosition = new Vector3(
            Mathf.Lerp(CachedTransform.localPosition.x, positionX, Time.deltaTime * 2f),
            CachedTransform.localPosition.y,
            CachedTransform.localPosition.z);
    }
    #endregion
}
