using UnityEngine;

public static class IWRectTransformExtension
{
    #region Methods

    // A world point as seen by the camera, in the local space of a screen-sized canvas (pivot at its centre).
    public static Vector2 WorldToCanvasPosition(this RectTransform canvas, Camera camera, Vector3 position)
    {
        Vector3 screenPoint = camera.WorldToScreenPoint(position);
        Vector2 canvasSize = canvas.sizeDelta;
        return new Vector2(
            (screenPoint.x / Screen.width - 0.5f) * canvasSize.x,
            (screenPoint.y / Screen.height - 0.5f) * canvasSize.y);
    }

    #endregion
}
