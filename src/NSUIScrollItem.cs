/*
 * An item inside a scroll view. It finds its controller among its parent objects on the first
 * Update after it has none, then registers with it. It registers again or unregisters whenever it
 * is enabled or disabled. Its index is its sibling order under its parent, which the controller
 * uses to compute scroll targets.
 */
using UnityEngine;
using UnityEngine.UI;

public class NSUIScrollItem : IWBaseMonoBehaviour
{
	private NSUIScrollViewController scrollViewController;
	public NSUIScrollViewController ScrollViewController {
		get {
			return scrollViewController;
		}
		set {
			scrollViewController = value;
		}
	}

	protected virtual void Awake ()
	{

	}

	protected virtual void OnEnable ()
	{
		// Enabling before a controller has been found does nothing here; Update registers the item
		// later.
		if (scrollViewController != null) {
			scrollViewController.RegisterItem (this);
		}
	}

	protected virtual void OnDisable ()
	{
		if (scrollViewController != null) {
			scrollViewController.UnRegisterItem (this);
		}
	}

	public virtual void OnItemSelected ()
	{
		
	}

	public virtual void Update ()
	{
		if (scrollViewController == null) {
			// The search repeats every frame until a parent controller is found.
			scrollViewController = GetComponentInParent<NSUIScrollViewController> ();

			if (scrollViewController != null) {
				scrollViewController.RegisterItem (this);
			}
		}
	}

	#region API

	public virtual void SelectItem ()
	{
	}

	public virtual int ItemIndex {
		get {
			// The index is the position among siblings, so setting it reorders the hierarchy and
			// shifts the other items' indexes.
			return CachedTransform.GetSiblingIndex ();
		}
		set {
			CachedTransform.SetSiblingIndex (value);
		}
	}

	#endregion
}
