/*
 * Snaps a scroll rect to its items. Registered items are kept in a list. When a drag ends, the
 * item nearest the viewport centre is tweened into place once the scroll velocity falls below a
 * threshold. ScrollToItem stores the selection, fires a begin event, and tweens the content's
 * anchored x so that sibling indexes map evenly across the content width. When the tween finishes,
 * it calls the item's OnItemSelected and fires an end event. The drag handlers track which pointer
 * started the drag, so only that pointer's release arms centring.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NSUIScrollViewController : IWBaseMonoBehaviour, IBeginDragHandler, IEndDragHandler
{
	[SerializeField]
	private ScrollRect scrollRect;

	[SerializeField]
	private float centerAccuracy = 500f;

	[SerializeField]
	private bool isCentered = true;

	/// <summary>
	/// Set when the tracked drag ends and cleared as soon as LateUpdate starts the centring scroll,
	/// so centring runs once per drag.
	/// </summary>
	private bool isCenteringToItem;

	/// <summary>
	/// Pointer id of the drag in progress; -1 when no drag is tracked.
	/// </summary>
	private int scrollingPointer = -1;

	/// <summary>
	/// Filled by items as they register themselves; membership is kept unique.
	/// </summary>
	private List<NSUIScrollItem> scrollItems = new List<NSUIScrollItem> ();

	public Action<NSUIScrollItem> OnBeginScrollToItemEvent { get; set; }

	public Action<NSUIScrollItem> OnEndScrollToItemEvent { get; set; }

	public Action<NSUIScrollItem> OnBeginDragEvent { get; set; }

	public Action<NSUIScrollItem> OnEndDragEvent { get; set; }

	private NSUIScrollItem selectedItem;

	public NSUIScrollItem SelectedItem {
		get {
			return selectedItem;
		}
		set {
			selectedItem = value;
		}
	}

	#region API

	public virtual void RegisterItem (NSUIScrollItem item)
	{
		if (!scrollItems.Contains (item)) {
			scrollItems.Add (item);
		}
	}

	public virtual void UnRegisterItem (NSUIScrollItem item)
	{
		if (scrollItems.Contains (item)) {
			scrollItems.Remove (item);
		}
	}

	public virtual void ScrollToItem (NSUIScrollItem item)
	{
		SelectedItem = item;

		// With one or no children, nothing animates and no event fires, but the selection is still
		// stored.
		if (scrollRect.content.childCount > 1) {
			if (OnBeginScrollToItemEvent != null) {
				OnBeginScrollToItemEvent (item);
			}

			// Zeroing the velocity stops scroll inertia from fighting the tween. Killing tweens
			// that carry this id stops any earlier scroll, so only the newest target runs.
			scrollRect.velocity = Vector2.zero;
			DOTween.Kill (this);
			// Target x is -width * index / (count - 1). For content 1000 wide with 5 children,
			// index 2 gives -500, index 0 gives 0, and index 4 gives -1000; y is kept and the
			// tween lasts 0.2 s.
			scrollRect.content.DOAnchorPos (
				new Vector2 (-scrollRect.content.sizeDelta.x * SelectedItem.ItemIndex /
					(scrollRect.content.childCount - 1), scrollRect.content.anchoredPosition.y), 0.2f)
				.OnComplete (() => {
					item.OnItemSelected ();
					if (OnEndScrollToItemEvent != null) {
						OnEndScrollToItemEvent (item);
					}
				}).SetId (this);
		}
	}

	public virtual void ScrollToItem (int offset)
	{
		// The target is clamped to the valid child range. For example, index 3 plus offset 5 with
		// 5 children gives 4. SelectedItem must already be set.
		int itemIndex = Mathf.Clamp (SelectedItem.ItemIndex + offset, 0, scrollRect.content.childCount - 1);

		// Returns null if no registered item has that sibling index, and then nothing scrolls.
		NSUIScrollItem item = GetItemByIndex (itemIndex);

		if (item != null) {
			ScrollToItem (item);
		}
	}

	public NSUIScrollItem GetItemByIndex (int index)
	{
		for (int i = 0; i < scrollItems.Count; i++) {
			NSUIScrollItem scrollItem = scrollItems [i];
			if (scrollItem.ItemIndex == index) {
				return scrollItem;
			}
		}

		return null;
	}

	public NSUIScrollItem GetItemByScrollCenter ()
	{
		// Needs at least one registered item; LateUpdate checks the count before calling.
		NSUIScrollItem centerItem = scrollItems [0];

		for (int i = 0; i < scrollItems.Count; i++) {
			NSUIScrollItem scrollItem = scrollItems [i];

			// Compares squared 2D world distances to the scroll rect's position. Strict less-than
			// keeps the earlier item when two are equally close.
			if (((Vector2)scrollItem.CachedTransform.position - (Vector2)scrollRect.transform.position).sqrMagnitude <
				((Vector2)centerItem.CachedTransform.position - (Vector2)scrollRect.transform.position).sqrMagnitude) {
				centerItem = scrollItem;
			}
		}
			
		return centerItem;
	}

	protected virtual void LateUpdate ()
	{
		// centerAccuracy is compared with squared velocity, so the default of 500 lets centring
		// start below a speed of about 22.4.
		if (scrollRect.velocity.sqrMagnitude < centerAccuracy && isCenteringToItem && scrollItems.Count > 0) {
			isCenteringToItem = false;
			NSUIScrollItem centerItem = GetItemByScrollCenter ();
			ScrollToItem (centerItem);
		}
	}

	#endregion

	public void OnBeginDrag (PointerEventData eventData)
	{
		scrollingPointer = eventData.pointerId;

		if (OnBeginDragEvent != null) {
			// Drag events pass the current selection, not the item under the pointer.
			OnBeginDragEvent (SelectedItem);
		}
	}

	public void OnEndDrag (PointerEventData eventData)
	{
		// A release from any other pointer is ignored, so it neither arms centring nor fires the
		// end event.
		if (eventData.pointerId == scrollingPointer) {
			isCenteringToItem = true;
			scrollingPointer = -1;

			if (OnEndDragEvent != null) {
				OnEndDragEvent (SelectedItem);
			}
		}
	}
}
