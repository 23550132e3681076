/*
 * Controls a popup bubble tied to a world marker and dismisses it whenever the map is dragged or
 * clicked or another window is shown. ShowAt passes the marker through the model's
 * OnShowBubbleEvent, which the view binds to, so the controller never touches layout itself.
 * Listeners added in OnEnable are removed in OnDisable, so only an enabled controller reacts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIBubblePopupWindowController : IWWindowController 
{
	#region Inspector variables

	#endregion

	#region Private fields

	#endregion

	#region Public members

	public virtual void ShowAt(Transform markerTransform)
	{
		// The as-cast yields null when Model is of another type, and the next line would then
		// throw.
		var uiModel = Model as UIBubblePopupWindowModel;

		if (uiModel.OnShowBubbleEvent != null)
		{
			uiModel.OnShowBubbleEvent.Invoke (markerTransform);
		}
	}

	protected virtual void OnEnable()
	{
		EventDispatcher.Instance.AddListener<MapDragingEvent>(OnMapDragingEventHandler);
		EventDispatcher.Instance.AddListener<MapClickEvent>(OnMapClickEventHandler);
		IWUIManager.Instance.OnShowWindowEvent += OnShowWindowEventHandler;
	}

	protected virtual void OnDisable()
	{
		EventDispatcher.Instance.RemoveListener<MapDragingEvent>(OnMapDragingEventHandler);
		EventDispatcher.Instance.RemoveListener<MapClickEvent>(OnMapClickEventHandler);
		IWUIManager.Instance.OnShowWindowEvent -= OnShowWindowEventHandler;
	}

	protected virtual void OnMapDragingEventHandler(MapDragingEvent mapDragingEvent)
	{
		CloseCurrentWindow (0.2f);
	}

	protected virtual void OnMapClickEventHandler(MapClickEvent mapClickEvent)
	{
		CloseCurrentWindow (0.2f);
	}

	protected virtual void OnShowWindowEventHandler(IWUIWindow targetWindow)
	{
		// Show events arrive for every window, this one included; the comparison keeps the popup
		// from closing itself as it opens.
		if (targetWindow != this.Window)
		{
			CloseCurrentWindow (0.2f);
		}
	}

	#endregion

	#region Inner members

	#endregion

	#region Actions and evetns



	#endregion
}
