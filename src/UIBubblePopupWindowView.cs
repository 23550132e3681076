/*
 * Keeps a popup anchor over a world-space marker and scales it in and out. OnModelCreated binds
 * ShowBubbleAt to the model callback, so the controller's ShowAt lands here. The stored marker
 * lets LateUpdate repeat the same projection every frame, so the bubble follows a moving marker.
 * Show and close tweens share the gameObject as their id, and each one kills the other first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class UIBubblePopupWindowView : IWUIWindowView
{
	#region Inspector variables

	[SerializeField]
	private Canvas currentCanvas;

	[SerializeField]
	private RectTransform popupAnchor;

	[SerializeField]
	private Vector3 markerOffset = new Vector3(0.0f, 2.0f, 0.0f);
	#endregion

	#region Private members

	private Transform targetMarker;

	#endregion

	#region Public members

	public void ShowBubbleAt(Transform markerTransform)
	{
		var markerPos = markerTransform.position + markerOffset;
		var bubblePos = currentCanvas.GetComponent<RectTransform> ().WorldToCanvasPosition (Camera.main, markerPos);
		this.popupAnchor.localPosition = bubblePos;

		targetMarker = markerTransform;
	}
	#endregion

	#region Public members

	public override void OnModelCreated(IWWindowModel model)
	{
		base.OnModelCreated (model);

		var bubbleModel = model as UIBubblePopupWindowModel;
		bubbleModel.OnShowBubbleEvent += ShowBubbleAt;
	}

	public override void OnViewShow ()
	{
		base.OnViewShow ();

		this.popupAnchor.localScale = new Vector3 (0.0f, 0.0f, 0.0f);

		// Kill with false stops any running close tween without completing it, so the new scale-in
		// starts cleanly from zero.
		DOTween.Kill (gameObject, false);
		Sequence showSequence = DOTween.Sequence();
		showSequence.Append(this.popupAnchor.DOScale (new Vector3(1.0f, 1.0f, 1.0f), 0.3f).SetEase(Ease.OutBack));
		showSequence.SetId(gameObject);

		IWService<NSAudioService, IWAudioManager>.Instance.Manager.PlaySound ("sound.ui.dialogues");
	}

	public override void OnViewClose ()
	{
		base.OnViewClose ();


		DOTween.Kill (gameObject, false);
		Sequence closeSequence = DOTween.Sequence ();
		closeSequence.Append(this.popupAnchor.DOScale (new Vector3(0.0f, 0.0f, 0.0f), 0.1f));
		closeSequence.SetId(gameObject);
	}
		
	protected virtual void LateUpdate()
	{
		// Without a tracked marker or a main camera there is nothing to project, and the anchor
		// stays where it was.
		if (targetMarker != null && Camera.main != null)
		{
			var markerPos = targetMarker.position + markerOffset;
			var bubblePos = currentCanvas.GetComponent<RectTransform> ().WorldToCanvasPosition (Camera.main, markerPos);
			this.popupAnchor.localPosition = bubblePos;
		}
	}
	#endregion
}
