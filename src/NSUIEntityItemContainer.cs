/*
 * Keeps an ordered list of entity views under this object and builds them by cloning a template
 * view. CreateItem clones the template, AddItem parents the clone here and resets its scale and
 * depth, and InitView then binds the entity. RemoveItem and ClearItems destroy view objects and
 * drop them from the list. UpdateItems rebinds existing views in order without creating or
 * removing any. DefaultEntityItemViewController must be set before CreateItem runs, because
 * CreateItem reads it straight away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class NSUIEntityItemContainer<T> : IWBaseMonoBehaviour
{

	/// <summary>
	/// Template that every created item is cloned from; it is never added to the list itself.
	/// </summary>
	private NSUIEntityItemViewController<T> defaultEntityItemViewController;

	private List<NSUIEntityItemViewController<T>> items = new List<NSUIEntityItemViewController<T>> ();

	public List<NSUIEntityItemViewController<T>> Items {
		get {
			return items;
		}

	}

	public NSUIEntityItemViewController<T> DefaultEntityItemViewController {
		get {
			return defaultEntityItemViewController;
		}
		set {
			defaultEntityItemViewController = value;
		}
	}

	protected virtual void Awake ()
	{
	}

	public virtual void RemoveItem (NSUIEntityItemViewController<T> item)
	{
		items.Remove (item);
		// Unity's Destroy takes effect at the end of the frame, so the object still exists for the
		// rest of this frame.
		Destroy (item.gameObject);
	}

	public virtual void AddItem (NSUIEntityItemViewController<T> item)
	{
		items.Add (item);
		// Parenting under this container is what makes the view appear in its layout; scale is
		// reset to 1 and z to 0 so the clone sits flat on the canvas.
		item.CachedTransform.SetParent (CachedTransform);
		item.CachedTransform.localScale = Vector3.one;
		item.CachedTransform.localPosition = new Vector3 (item.CachedTransform.localPosition.x,
			item.CachedTransform.localPosition.y, 0);
	}

	public virtual void CreateItem (T itemEntity)
	{
		// A template that already sits in the scene is hidden so that it does not show up as an
		// extra item. Clones copy this inactive state and are switched back on just below.
		if (defaultEntityItemViewController.CachedTransform.parent != null) {
			defaultEntityItemViewController.gameObject.SetActive (false);
		}

		NSUIEntityItemViewController<T> item = Instantiate (defaultEntityItemViewController);
		item.gameObject.SetActive (true);
		AddItem (item);
		item.InitView (itemEntity);
	}

	public virtual void CreateItems (IEnumerable<T> itemEntities)
	{
		foreach (T itemEntity in itemEntities) {
			CreateItem (itemEntity);
		}
	}

	public virtual void ClearItems ()
	{
		// The list is only cleared after the loop, so destroying objects while iterating it is
		// fine.
		foreach (NSUIEntityItemViewController<T> item in items) {
			Destroy (item.gameObject);
		}

		items.Clear ();

	}

	public virtual void UpdateItems (List<T> entities)
	{
		for (int i = 0; i < entities.Count; i++) {
			// Only views that already exist are rebound. For example, with 5 entities and 3 views,
			// entities 0 to 2 are applied and entities 3 and 4 are ignored.
			if (items.Count > i) {
				items [i].UpdateView (entities [i]);
			}
		}
	}
}
