/*
 * Sets every icon to the sprite of the given order item type, and each frame scales each icon
 * according to its angle.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRewardItemsCircleViewController : NSUIEntityItemViewController<OrderItemType>
{
	[SerializeField]
	private Image[] orderItemIcons;

	[SerializeField]
	private float globalOffset;

	[SerializeField]
	private float offset = 30f;

	[SerializeField]
	private float range = 5f;

	[SerializeField]
	private float startAngle = 270f;

	public override void UpdateView(OrderItemType entity)
	{
		base.UpdateView(entity);
		foreach (Image image in orderItemIcons)
		{
			image.sprite = IWService<IconService, IconManager>.Instance.Manager.GetSpriteById("icon.order/item/" + entity);
		}
	}

	/// <summary>
	/// The window edges use the default values. An angle in 240–245 shrinks the icon, e.g. 242
	/// gives factor (245 − 242)/5 = 0.6, so scale 0.6. In 300–305 it grows back, e.g. 302 gives 0.6
	/// and scale 0.4. From 245 to 300 the scale is zero, and anywhere else it is one.
	/// </summary>
	protected virtual void LateUpdate()
	{
		foreach (Image image in orderItemIcons)
		{
			image.transform.rotation = Quaternion.FromToRotation(Vector3.zero, Vector3.up);
			float angle = image.transform.localRotation.eulerAngles.z - globalOffset;
			// Order matters: the first window lies inside the hidden range too, so it has to be
			// tested first.
			if (angle > startAngle - offset && angle < startAngle - offset + range)
			{
				float fadeInFactor = (startAngle - offset + range - angle) / range;
				image.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, 1f - fadeInFactor);
			}
			else if (angle > startAngle + offset && angle < startAngle + offset + range)
			{
				float fadeOutFactor = (startAngle + offset + range - angle) / range;
				image.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, fadeOutFactor);
			}
			else if (angle > startAngle - offset && angle < startAngle + offset)
			{
				float hiddenFactor = 0f;
				image.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, 1f - hiddenFactor);
			}
			else
			{
				float visibleFactor = 1f;
				image.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, 1f - visibleFactor);
			}
		}
	}
}
