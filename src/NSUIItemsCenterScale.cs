/*
 * Every frame after layout, scales this object between a minimum and a maximum size depending on
 * its world x distance from zero.
 */
using UnityEngine;

public class NSUIItemsCenterScale : IWBaseMonoBehaviour
{

	/// <summary>
	/// x,y => min, max
	/// </summary>
	[SerializeField]
	private Vector2 itemScale;

	protected virtual void LateUpdate ()
	{
		// Mathf.Lerp clamps t to 0..1. At x=0 the factor is 1 (maximum scale), at |x|=2.5 it is
		// 0.5, and from |x|=5 outward it is 0 (minimum scale).
		float scaleFactor = Mathf.Lerp (1f, 0f, Mathf.Abs (CachedTransform.position.x / 5f));
		float scaleValue = Mathf.Lerp (this.itemScale.x, this.itemScale.y, scaleFactor);
		CachedTransform.localScale = new Vector3 (scaleValue, scaleValue, scaleValue);
	}
}
