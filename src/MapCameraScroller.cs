/*
 * Pans and zooms an orthographic camera over a map, driven by events that MapEventReciever
 * dispatches and by two-finger touches. Drag events move the camera directly and record the drag's
 * direction and strength, and the end-drag event turns these into an easing DOTween glide. A
 * double tap toggles between the default size and a closer zoom. Start derives the default size
 * and zoom limits from the screen shape, and Update clamps the size to those limits every frame.
 * Every tween uses this GameObject as its id, so each new move, zoom or follow kills the running
 * one.
 */
using DG.Tweening;
using UnityEngine;

public class MapCameraScroller : MonoBehaviour {
  [SerializeField]
  private MapEventReciever mapEventReciever;
  /// <summary>
  /// rate of camera telescope
  /// </summary>
  [SerializeField]
  private float maxZoomAmount = 1.5f;
  /// <summary>
  /// zoom speed
  /// </summary>
  [SerializeField]
  private float orthoZoomSpeed = 0.05f;
  /// <summary>
  /// Reference height-to-width ratio used by the default-size formula in Start.
  /// </summary>
  [SerializeField]
  private float defaultAspectRatio = 1.3333f;
  /// <summary>
  /// The inspector value of this field is replaced in Start, and so are the values of the two zoom
  /// limits below.
  /// </summary>
  [SerializeField]
  private float defaultOrtoSize = 1f;
  [SerializeField]
  private float maxOrtoZoom = 1f;
  [SerializeField]
  private float minOrtoZoom = 1f;
  /// <summary>
  /// if dragEnergy arrive given value, inertia distance grows.
  /// </summary>
  [SerializeField]
  private float dragEnergy;
  [SerializeField]
  private float launchEnergy;
  /// <summary>
  /// The last drag frame's camera offset in world units; only its direction is used for the glide.
  /// </summary>
  Vector3 dragDirection;
  Vector3 defaultPosition = Vector3.zero;
  Camera cachedCamera;
  Transform cachedCameraTransform;
  /// <summary>
  /// Seconds allowed between two clicks for them to count as a double tap, compared against
  /// PointerEventData.clickTime.
  /// </summary>
  float doubleTapDelay = .5f;
  float tapLastTime;
  Vector2 tapLastPosition = Vector2.zero;
  bool isPinch;

  protected virtual void Awake() {
    cachedCamera = GetComponent<Camera>();
    cachedCameraTransform = cachedCamera.transform;
  }

  protected virtual void OnEnable() {
    EventDispatcher.Instance.AddListener<MapDragingEvent>(OnMapDragingEventHandler);
    EventDispatcher.Instance.AddListener<MapClickEvent>(OnMapClickEventHandler);
    EventDispatcher.Instance.AddListener<MapEndDragingEvent>(OnMapEndDragingEventHandler);
  }

  protected virtual void OnDisable() {
    EventDispatcher.Instance.RemoveListener<MapDragingEvent>(OnMapDragingEventHandler);
    EventDispatcher.Instance.RemoveListener<MapClickEvent>(OnMapClickEventHandler);
    EventDispatcher.Instance.RemoveListener<MapEndDragingEvent>(OnMapEndDragingEventHandler);
  }

  /// <summary>
  /// Deactivating the receiver's GameObject stops its pointer callbacks, so drag and tap control of
  /// the camera stops too.
  /// </summary>
  public virtual void ChangeMapManipulatorState(bool state) {
    mapEventReciever.gameObject.SetActive(state);
  }

  public MapEventReciever MapEventReciever {
    get {
      return mapEventReciever;
    }
    set {
      mapEventReciever = value;
    }
  }

  void OnMapEndDragingEventHandler(MapEndDragingEvent mapEndDragingEvent) {
    // The glide moves 1 world unit per 100 squared pixels of the last drag delta, capped at 10;
    // e.g. a final delta of (6,8) gives 100, so 1 unit over Lerp(1,2,100/300) ≈ 1.33 s.
    var targetPos = cachedCameraTransform.localPosition + dragDirection.normalized * Mathf.Clamp(dragEnergy / 100, 0, 10);
    var easeDuration = Mathf.Lerp(1f, 2f, dragEnergy / 300);
    Move(targetPos, easeDuration);
  }

  void OnMapClickEventHandler(MapClickEvent mapClickEvent) {
    // A double tap needs this click within 0.5 s of the previous click and within about 31.6
    // pixels of it (squared distance under 1000).
    var timeElapChecker = (Mathf.Abs(tapLastTime - mapClickEvent.EventData.clickTime) < doubleTapDelay);
    var isSameArea = (tapLastPosition - mapClickEvent.EventData.position).sqrMagnitude < 1000f;
    if (timeElapChecker) {
      if (isSameArea) {
        var targetPos = cachedCamera.ScreenToWorldPoint(mapClickEvent.EventData.position);
        // At the default size (within 1%), zoom in on the tapped point to
        // defaultOrtoSize/maxZoomAmount, which is minOrtoZoom; otherwise ease back to the default
        // size around the current centre.
        if (Mathf.Abs(cachedCamera.orthographicSize / defaultOrtoSize - 1) < .01f) {
          ZoomIn(targetPos, defaultOrtoSize / minOrtoZoom, .8f, Ease.InExpo);
        } else {
          ZoomIn(cachedCamera.transform.position, defaultOrtoSize / maxOrtoZoom, 2, Ease.OutExpo);
        }
      }
    }
    // Stored on every click, so a third quick tap pairs with the second.
    tapLastTime = mapClickEvent.EventData.clickTime;
    tapLastPosition = mapClickEvent.EventData.position;
  }

  void OnMapDragingEventHandler(MapDragingEvent mapDragingEvent) {
    // World units per screen pixel, since the view is 2×orthographicSize tall; e.g. size 5 on a
    // 1000-pixel-tall screen gives 0.01, so a 50 px drag moves the camera 0.5 units against the
    // finger.
    var cameraRealUnitLength = cachedCamera.orthographicSize * 2;
    var multiplier = cameraRealUnitLength / Screen.height;
    var targetPosition = new Vector3(
      cachedCameraTransform.localPosition.x - mapDragingEvent.EventData.delta.x * multiplier,
      cachedCameraTransform.localPosition.y - mapDragingEvent.EventData.delta.y * multiplier,
      cachedCameraTransform.localPosition.z
    );
    dragDirection = targetPosition - cachedCameraTransform.localPosition;
    // Squared pixel delta of this frame only; the end-drag glide reads whatever the last frame
    // left here.
    dragEnergy = mapDragingEvent.EventData.delta.sqrMagnitude;
    Move(targetPosition);
  }

  protected virtual void Move(Vector3 targetPosition, float duration = -1) {
    // Stops any tween with this id, so a running glide or zoom doesn't fight the direct position
    // set below.
    DOTween.Kill(gameObject);
    // The default duration of -1 means an instant jump.
    if (duration < 0) {
      cachedCameraTransform.localPosition = targetPosition;
    } else {
      cachedCameraTransform.DOLocalMove(targetPosition, duration)
        .SetEase(Ease.OutExpo)
        .SetId(gameObject);
    }
  }

  protected virtual void Start() {
    defaultPosition = cachedCamera.transform.localPosition;
    // The size shrinks only on screens taller than about 1.777 height-to-width; e.g. 2340×1080
    // gives 2.167/1.3333 − 1.333 ≈ 0.292, so the factor is 1 − 0.4×0.292 ≈ 0.88, while landscape
    // screens make t negative and Lerp keeps the factor at 1.
    defaultOrtoSize = cachedCamera.orthographicSize * Mathf.Lerp(1f, 0.6f, ((Screen.height / (float)Screen.width) / defaultAspectRatio - (1.333f)));
    // The default size is the widest view allowed, and the closest view is maxZoomAmount times
    // smaller.
    maxOrtoZoom = defaultOrtoSize;
    minOrtoZoom = defaultOrtoSize / maxZoomAmount;
    cachedCamera.orthographicSize = defaultOrtoSize;
  }

  public float CurrentZoom {
    get {
      // 0 at the widest size and 1 at the closest; e.g. with max 6 and min 4, size 5 gives
      // |5−6|/|4−6| = 0.5.
      var rate = Mathf.Lerp(0f, 1f, Mathf.Abs(cachedCamera.orthographicSize - maxOrtoZoom) / Mathf.Abs(minOrtoZoom - maxOrtoZoom));
      return rate;
    }
  }

  public void ZoomIn(Vector3 targetPos, float scale, float duration, Ease easeType = Ease.Linear) {
    DOTween.Kill(gameObject);
    // scale divides the default size, so 1 restores it and larger values zoom in.
    cachedCamera.DOOrthoSize(defaultOrtoSize / scale, duration)
      .SetEase(easeType)
      .SetId(gameObject);
    // Keeps the starting depth, so only x and y move.
    cachedCamera.transform.DOMove(new Vector3(targetPos.x, targetPos.y, defaultPosition.z), duration)
      .SetId(gameObject);
  }

  public void Follow(Vector3 targetPos) {
    DOTween.Kill(gameObject);
    cachedCamera.transform.DOMove(new Vector3(targetPos.x, targetPos.y, defaultPosition.z), 0.2f)
      .SetId(gameObject);
  }

  public void ZoomDefault(float duration) {
    DOTween.Kill(gameObject);
    // A zero or negative duration snaps both the size and the position at once.
    if (duration > 0) {
      cachedCamera.DOOrthoSize(defaultOrtoSize, duration)
        .SetId(gameObject);
      cachedCamera.transform.DOMove(defaultPosition, duration)
        .SetId(gameObject);
    } else {
      cachedCamera.orthographicSize = defaultOrtoSize;
      cachedCamera.transform.position = defaultPosition;
    }
  }

  protected virtual void Update()
  {
    if (Input.touchCount == 2)
    {
      var touchZero = Input.GetTouch(0);
      var touchOne = Input.GetTouch(1);

      // Rebuilds each finger's previous position from this frame's delta, to measure how the
      // spacing between them changed.
      var touchZeroPrev = touchZero.position - touchZero.deltaPosition;
      var touchOnePrev = touchOne.position - touchOne.deltaPosition;

      var prevMagnitude = (touchZeroPrev - touchOnePrev).magnitude;
      var currentMagnitude = (touchZero.position - touchOne.position).magnitude;

      // Positive when the fingers close together, which grows the size and zooms out; e.g. a 20 px
      // pinch at speed 0.05 adds 1.
      var difference = prevMagnitude - currentMagnitude;
      if (difference > 0.001f)
      {
        isPinch = true;
      }

      cachedCamera.orthographicSize += difference * orthoZoomSpeed;
    }
    else
    {
      isPinch = false;
    }

    // Runs every frame, pinch or not, pulling the size back into the limits set in Start.
    cachedCamera.orthographicSize = Mathf.Clamp(cachedCamera.orthographicSize, minOrtoZoom, maxOrtoZoom);
  }
}
