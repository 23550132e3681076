/*
 * Fits the camera to the screen shape. It scales orthographicSize by how much wider the screen is
 * than defaultResolution and sets a matching camera height, and it redoes this whenever the aspect
 * ratio changes.
 */
using UnityEngine;

public class GameCameraScaler : IWBaseMonoBehaviour {

    #region Fields
    [SerializeField]
    private Vector2 defaultResolution;

    private float lastAspectRatio;

    [SerializeField]
    private float defaultOrtographicSize;

    private Camera currentCamera;
    #endregion

    #region Methods
    protected virtual void Awake() {
        this.currentCamera = GetComponent<Camera>();
        UpdateCameraSettings();
    }

    public void UpdateCameraSettings() {
        float defaultAspect = (defaultResolution.x / defaultResolution.y);
        float currentAspect = this.currentCamera.aspect;
        // The ratio is clamped to 0.91 to 1, so only screens wider than the default shrink the
        // view, at most to 91%.
        float weight = Mathf.Clamp(defaultAspect / currentAspect, 0.91f, 1f);

        this.currentCamera.orthographicSize = this.defaultOrtographicSize * weight;
        // Maps weight 1 to y 1.16 and weight 0.91 to y 2.16. A 16:9 default on a 1.9 aspect gives
        // a weight of about 0.936, a size of 0.936 times the default, and y of about 1.87.
        float global_Y = Mathf.Lerp(2.16f, 1.16f, ((weight - 0.91f) / (1f - 0.91f)));

        CachedTransform.localPosition = new Vector3(
            CachedTransform.localPosition.x,
            global_Y,
            CachedTransform.localPosition.z);

        this.lastAspectRatio = currentAspect;
    }

    protected virtual void Update() {
        // The 0.001 tolerance keeps tiny float differences from refitting the camera every frame.
        if (Mathf.Abs(lastAspectRatio - currentCamera.aspect) > 0.001f) {
            UpdateCameraSettings();
        }
    }
    #endregion
}
