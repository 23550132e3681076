/*
 * Builds one toggle dot per scroll element by cloning a hidden template toggle, and switches on
 * the dot for the selected index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NSUIDotViewController :IWBaseMonoBehaviour
{
}

public class NSUIScrollBarDotsViewController : MonoBehaviour
{
	[SerializeField]
	private Toggle dotViewPrefab;

	[SerializeField]
	private List<Toggle> dots = new List<Toggle>();

	public virtual void InitView (int elementsCount)
	{
		// The template stays hidden so it never appears as a dot; each clone is activated
		// separately.
		dotViewPrefab.gameObject.SetActive(false);

		// Dots from any earlier call are destroyed first, so calling InitView again rebuilds the
		// dots to the new count.
		foreach (Toggle dot in dots) {
			Destroy (dot.gameObject);
		}

		dots.Clear ();

		for (int i = 0; i < elementsCount; i++) {
			Toggle dot = Instantiate (dotViewPrefab);
			dot.gameObject.SetActive (true);
			// Clones become siblings of the template under the same parent.
			dot.transform.SetParent (dotViewPrefab.transform.parent);
			dot.transform.localScale = Vector3.one;

			dots.Add (dot);
		}
	}

	public virtual void UpdateView (int selectedItemIndex)
	{
		// Indexes at or past the dot count are ignored.
		if (selectedItemIndex < dots.Count) {
			dots [selectedItemIndex].isOn = true;
		}
	}
}
