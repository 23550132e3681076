/*
 * When it starts, scales a grid layout's left and right padding by how the screen's
 * height-to-width ratio compares with a reference screen size.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGridLayoutAspectFitter : MonoBehaviour
{

	[SerializeField]
	private GridLayoutGroup gridLayout;

	[SerializeField]
	private Vector2 defaultScreenSize;

	public virtual void Start ()
	{
		float currentRatio = (float)Screen.height / (float)Screen.width;
		float defaultScreenRatio = defaultScreenSize.y / defaultScreenSize.x;

		// For example, a reference of 1080x1920 has a ratio of about 1.78 and a screen of
		// 1080x2400 has 2.22, so the factor is 0.8 and padding 100 becomes 80. The int cast
		// truncates the result.
		float scaleFactor = defaultScreenRatio / currentRatio;
        gridLayout.padding.left = (int)(gridLayout.padding.left * scaleFactor);
        gridLayout.padding.right = (int)(gridLayout.padding.right * scaleFactor);
	}
}
