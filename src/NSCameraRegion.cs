/*
 * Keeps an orthographic camera's view inside the rectangle spanned by two anchor transforms. Each
 * LateUpdate narrows the allowed centre range by half the visible width and height, then clamps
 * the camera's position into that range.
 */
using UnityEngine;


public class NSCameraRegion : IWBaseMonoBehaviour {
  [SerializeField]
  private Transform leftBottomAnchor;
  [SerializeField]
  private Transform rightTopAnchor;
  Camera cachedCamera;


  protected virtual void Awake() {
    cachedCamera = GetComponent<Camera>();
  }

  protected virtual void LateUpdate() {
    var viewHeight = cachedCamera.orthographicSize * 2;
    var viewWidth = viewHeight * cachedCamera.aspect;
    // E.g. size 5 at aspect 1.6 gives a 10×16 view, so the centre x stays 8 units inside each
    // anchor.
    var left = leftBottomAnchor.position.x + viewWidth * 0.5f;
    var right = rightTopAnchor.position.x - viewWidth * 0.5f;
    var top = rightTopAnchor.position.y - viewHeight * 0.5f;
    var bottom = leftBottomAnchor.position.y + viewHeight * 0.5f;
    CachedTransform.localPosition = new Vector3(
      Mathf.Clamp(CachedTransform.localPosition.x, left, right),
      Mathf.Clamp(CachedTransform.localPosition.y, bottom, top),
      CachedTransform.localPosition.z
    );
  }
}
