/*
 * Zooms and pans the camera with DOTween in response to unit and session events. Session start
 * zooms onto the current unit, a unit's death zooms slowly onto it, and a revive or the start of a
 * run returns to the default pose. Start records that default size and position. ZoomIn, Follow
 * and ZoomDefault all tag their tweens with one shared id, so a new zoom can cancel the one in
 * progress.
 */
using UnityEngine;
using DG.Tweening;

public class GameCameraZoomer : MonoBehaviour {

    #region Constants
    /// <summary>
    /// This is the shared id for every camera tween made here, and DOTween.Kill with it stops all
    /// of them at once.
    /// </summary>
    private const int ZoomInTweenId = 1;
    #endregion

    #region Fields
    private Camera cachedCamera;
    private float defaultOrtoSize = 1.0f;
    private Vector3 defaultPosition = Vector3.zero;
    #endregion

    #region Methods
    protected virtual void Awake() {
        cachedCamera = GetComponent<Camera>();
    }

    /// <summary>
    /// Start runs after Awake, so a size or position set on the camera during Awake is the one
    /// stored as the default.
    /// </summary>
    protected virtual void Start() {
        defaultPosition = cachedCamera.transform.localPosition;
        defaultOrtoSize = cachedCamera.orthographicSize;
    }

    protected virtual void OnEnable() {
        EventDispatcher.Instance.AddListener<UnitReciveDamageEvent>(OnUnitReciveDamageEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.AddListener<UnitDeadEvent>(OnUnitDeadEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.AddListener<UnitReviveEvent>(OnUnitReviveEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.AddListener<GameSessionStartEvent>(OnGameSessionStartEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.AddListener<UnitBeginRunEvent>(OnUnitBeginRunEventHandler, ListnerPriority.Normal);
    }

    protected virtual void OnDisable() {
        EventDispatcher.Instance.RemoveListener<UnitReciveDamageEvent>(OnUnitReciveDamageEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.RemoveListener<UnitDeadEvent>(OnUnitDeadEventHandler, ListnerPriority.Normal);
    EventDispatcher.Instance.RemoveListener<UnitReviveEvent>(OnUnitReviveEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.RemoveListener<GameSessionStartEvent>(OnGameSessionStartEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.RemoveListener<UnitBeginRunEvent>(OnUnitBeginRunEventHandler, ListnerPriority.Normal);
    }

    protected virtual void OnUnitBeginRunEventHandler(UnitBeginRunEvent unitBeginRunEvent) {
        ZoomDefault(1f);
    }

    protected virtual void OnGameSessionStartEventHandler(GameSessionStartEvent gameSessionStartEvent) {
        ZoomIn(gameSessionStartEvent.GameSessionController.ActiveStreetController.CurrentUnitController.CachedTransform.position, 1.3f, 1f, Ease.OutQuad);
    }

    protected virtual void OnUnitReciveDamageEventHandler(UnitReciveDamageEvent unitReciveDamageEvent) {
    }

    protected virtual void OnUnitDeadEventHandler(UnitDeadEvent unitDeadEvent) {
        // The zoom is linear over 20 s, so it keeps creeping in while the unit stays dead, and a
        // revive cancels it through ZoomDefault.
        ZoomIn(unitDeadEvent.CurrentUnitController.CachedTransform.position, 1.3f, 20f, Ease.Linear);
    }

    protected virtual void OnUnitReviveEventHandler(UnitReviveEvent unitReviveEvent) {
        ZoomDefault(1f);
    }

    public void ZoomIn(Vector3 targetPos, float scale, float duration, Ease easeType = Ease.Linear) {
        // Killing earlier tweens first keeps two zooms from driving the size and position at the
        // same time.
        DOTween.Kill(ZoomInTweenId);
        // Dividing by scale shrinks the view: a scale of 1.3 on a size of 5 gives about 3.85, so
        // everything looks 1.3 times larger.
        cachedCamera.DOOrthoSize(defaultOrtoSize / scale, duration).SetEase(easeType).SetId(ZoomInTweenId);
        // Only x and y follow the target, and z keeps the recorded default so the camera stays at
        // its depth.
        cachedCamera.transform.DOMove(new Vector3(targetPos.x, targetPos.y, defaultPosition.z), duration).SetId(ZoomInTweenId);
    }

    public void Follow(Vector3 targetPos) {
        // It does not kill running tweens, but it shares the id, so the next ZoomIn or ZoomDefault
        // cancels it.
        cachedCamera.transform.DOMove(new Vector3(targetPos.x, targetPos.y, defaultPosition.z), 0.2f).SetId(ZoomInTweenId);
    }

    public void ZoomDefault(float duration) {
        DOTween.Kill(ZoomInTweenId);
        cachedCamera.DOOrthoSize(defaultOrtoSize, duration).SetId(ZoomInTweenId);
        cachedCamera.transform.DOMove(defaultPosition, duration).SetId(ZoomInTweenId);
    }
    #endregion
}
