/*
 * Carousel cell for one unit. On init it returns any earlier preview objects under its anchor to
 * the pool, spawns the unit's preview from the pool, and resets the preview's local transform. It
 * then puts the preview's renderers on the canvas's sorting layer and the parent's object layer.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIUnitItemViewController : NSUIEntityItemViewController<UnitStorageItem>
{
	[SerializeField]
	private Transform unitAnchor;

	private Canvas rootCanvas;

	public override void InitView (UnitStorageItem entity)
	{
		// Re-initialising with the same Uid keeps the existing preview and does not respawn it.
		if (CurrentEntity != null && CurrentEntity.Uid == entity.Uid) {
			return;
		}

		// Without a pool manager nothing happens, and the entity is not stored either.
		if (IWService<NSPoolService, INSPoolManager>.Instance.Manager == null) {
			return;
		}

		base.InitView (entity);

		// The canvas is looked up here because its sorting layer is copied onto the renderers
		// below.
		rootCanvas = GetComponentInParent<Canvas> ();

		foreach (Transform t in unitAnchor) {
			IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return (t);
		}

		// The preview is chosen by the entity's preview resource Uid.
		Transform unitTransform = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<Transform> (entity.PreviewResourceUid, true);
		unitTransform.SetParent (unitAnchor);
		unitTransform.localScale = Vector3.one;
		unitTransform.localPosition = Vector3.zero;
		unitTransform.localRotation = Quaternion.identity;

		Renderer[] renderers = unitTransform.GetComponentsInChildren<Renderer> (true);

		// Inactive renderers are included, so child objects enabled later still draw on the same
		// sorting layer and object layer.
		foreach (Renderer renderer in renderers) {
			renderer.sortingLayerID = rootCanvas.sortingLayerID;
			renderer.gameObject.layer = CachedTransform.parent.gameObject.layer;
		}

	}
}
