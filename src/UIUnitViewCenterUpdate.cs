/*
 * Extends the centre scaling with a light image whose alpha fades with x distance.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIUnitViewCenterUpdate : NSUIItemsCenterScale
{
	[SerializeField]
	private Image lightImage;

	protected override void LateUpdate ()
	{
		base.LateUpdate ();

		// Alpha is 0.5 at x=0 and 0.25 at |x|=1, and 0 from |x|=2 outward.
		float lightScaleFactor = Mathf.Lerp (0.5f, 0f, Mathf.Abs (CachedTransform.position.x * 0.5f));
		lightImage.color = new Color (lightImage.color.r, lightImage.color.g, lightImage.color.b, lightScaleFactor);
	}

}
