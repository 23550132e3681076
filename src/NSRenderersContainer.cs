/*
 * Shifts the sorting order of a fixed set of renderers by one adjustable offset, always measured
 * from the orders they had at Awake.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("NS/NSRenderersContainer")]
public class NSRenderersContainer : MonoBehaviour
{

	[SerializeField]
	private Renderer[] currentRenderers;
	[SerializeField]
	private int layerOrderOffset;

	public int LayerOrderOffset
	{
		get
		{
			return layerOrderOffset;
		}
		set
		{
			layerOrderOffset = value;
			UpdateLayerOffset();
		}
	}

	private Dictionary<Renderer, int> cachedRenderers = new Dictionary<Renderer, int>();

	/// <summary>
	/// Editor context-menu action that fills the serialized array from this object and all its
	/// children; Awake reads only that array.
	/// </summary>
	[ContextMenu("Cache Renderers")]
	public void CacheRenderers()
	{
		currentRenderers = GetComponentsInChildren<Renderer>();
	}

	protected virtual void Awake()
	{
		cachedRenderers = new Dictionary<Renderer, int>(currentRenderers.Length);
		foreach (Renderer rend in currentRenderers)
		{
			cachedRenderers.Add(rend, rend.sortingOrder);
		}
		UpdateLayerOffset();
	}

	public void UpdateLayerOffset()
	{
		foreach(KeyValuePair<Renderer, int> rend in cachedRenderers)
		{
			if (rend.Key != null)
			{
				// Uses base plus offset, so offsets never stack: a renderer saved at 3 shows 13
				// with offset 10, and 8 after the offset is set to 5.
				rend.Key.sortingOrder = rend.Value + layerOrderOffset;
			}
		}
	}

}
