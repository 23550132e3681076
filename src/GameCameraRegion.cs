/*
 * Keeps an orthographic camera's visible area inside the rectangle given by its two corners,
 * clamping the camera position in LateUpdate after the Update-phase movement.
 */
using UnityEngine;

public class GameCameraRegion : IWBaseMonoBehaviour {

    #region Fields
    private Camera cachedCamera;

    [SerializeField]
    private Vector2 leftBottomPosition;

    [SerializeField]
    private Vector2 rightTopPosition;
    #endregion

    #region Methods
    protected virtual void Awake() {
        cachedCamera = GetComponent<Camera>();
    }

    protected virtual void LateUpdate() {
        float orthoSize2 = cachedCamera.orthographicSize * 2f;
        float orthoSizeX = orthoSize2 * cachedCamera.aspect;

        // Visible width is 2 * orthographicSize * aspect, so the center is clamped half a width in
        // from each side. For example, size 5 and aspect 1.6 give a width of 16, and corners at x
        // -20 and 20 limit the center to between -12 and 12.
        float globalPositionX = leftBottomPosition.x + orthoSizeX * 0.5f;
        float globalPositionRightX = rightTopPosition.x - orthoSizeX * 0.5f;
        float topPositionY = rightTopPosition.y - orthoSize2  * 0.5f;
        float bottomPositionY = leftBottomPosition.y + orthoSize2 * 0.5f;

        CachedTransform.localPosition = new Vector3(
            Mathf.Clamp(CachedTransform.localPosition.x, globalPositionX, globalPositionRightX),
            Mathf.Clamp(CachedTransform.localPosition.y, bottomPositionY, topPositionY),
            CachedTransform.localPosition.z);
    }
    #endregion
}
