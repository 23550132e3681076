/*
 * Drives the in-game revive window. It shows the medkit count and revive cost, and places a speech
 * bubble at the dead unit's head. Model events drive the flow: the dead-dialog event picks a
 * bubble, moves the message content into it and scales it in, while the progress event drains the
 * life bar. After the dialog is shown, LateUpdate keeps the bubble pinned to the head each frame
 * and mirrors ad-video availability onto the revive-for-ad button. Closing scales the bubble back
 * out.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class UIReviveInGameWindowView : IWUIWindowView
{
	#region Inspector Variables

	[SerializeField]
	private Canvas currentCanvas;
	/// <summary>
	/// Not serialized; this is assigned by OnShowDeadDialogEventHandler from the bubble that
	/// GetTargetBubble picks.
	/// </summary>
	private RectTransform deadMessageAnchor;
	[SerializeField]
	private BubbleLinkerContainer bubblesContainer;
	[SerializeField]
	private RectTransform bubbleContentAnchor;

	[SerializeField]
	private UISlicedProgressBar lifeProgressBar;

	[SerializeField]
	private TMP_Text currentMedkitLabel;
	[SerializeField]
	private TMP_Text reviveMedkitCostLabel;

	[SerializeField]
	private Button reviveForAdButton;

	[SerializeField]
	private TMP_Text unitEndMessage;

	#endregion
	#region Nonserialized Variables

	/// <summary>
	/// Stays null until the dead dialog is shown, and LateUpdate only tracks the head once it is
	/// set.
	/// </summary>
	private UnitController targetUnitController;

	#endregion

	public override void UpdateView(IWWindowModel model)
	{
		base.UpdateView(model);

		UIReviveInGameWindowModel windowModel = model as UIReviveInGameWindowModel;

		ConsumableStorageItem storageItem = IWService<ConsumableItemsService, IConsumableItemsManager>.Instance.Manager.GetItemByType(ConsumableItemType.Medkit);
		currentMedkitLabel.text = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.GetStorageItemContainer(storageItem.Uid).Amount.ToString();

		var gameSessionController = IWService<GameSessionService, GameSessionController>.Instance.Manager;
		// The cost grows by two per earlier revive: 0 revives shows x1, 1 shows x3, 2 shows x5.
		// This matches what UIRevivePopupWindowController charges.
		reviveMedkitCostLabel.text = string.Format("x{0}", gameSessionController.ActiveSession.RevivesAmount * 2 + 1);
	}

	public override void OnModelCreated(IWWindowModel model)
	{
		base.OnModelCreated(model);

		UIReviveInGameWindowModel windowModel = model as UIReviveInGameWindowModel;
		// Subscribed when the model is created, so the handlers below receive the model's dialog
		// and progress events.
		windowModel.OnShowDeadDialogEvent += OnShowDeadDialogEventHandler;
		windowModel.OnReviveProgressUpdateEvent += OnReviveProgressUpdateEventHandler;
	}


	public override void OnViewShow ()
	{
		base.OnViewShow ();

		this.unitEndMessage.text = IWService<UnitsService, IUnitsStorageManager>.Instance.Manager.GetEndMessageForUnit(ProfileService.Current.SelectedUnit);

	}

	public override void OnViewClose ()
	{
		base.OnViewClose ();

		deadMessageAnchor.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack);
	}

	#region Protected members

	protected virtual void OnReviveProgressUpdateEventHandler(float revivePercent)
	{
		// Inverts and clamps the value. For example, revivePercent 0.25 gives a bar of 0.75, and
		// any value above 1 gives 0.
		float progress = Mathf.Clamp01(1f - revivePercent);
		lifeProgressBar.SetProgress(progress, 0.1f);
	}

	protected virtual void OnShowDeadDialogEventHandler()
	{
		UIReviveInGameWindowModel windowModel = Model as UIReviveInGameWindowModel;

		deadMessageAnchor = GetTargetBubble();

		// The content goes under the bubble's last child and is reset to zero position and unit
		// scale, so it sits at that child's origin whatever bubble was chosen.
		bubbleContentAnchor.SetParent(deadMessageAnchor.GetChild(deadMessageAnchor.childCount - 1));
		bubbleContentAnchor.anchoredPosition = new Vector2(0f, 0f);
		bubbleContentAnchor.localScale = Vector3.one;

		// The bubble starts at zero scale and grows to full size over 0.5 seconds with an
		// overshoot ease.
		deadMessageAnchor.localScale = Vector3.zero;
		deadMessageAnchor.DOScale(new Vector3(1f, 1f, 1f), 0.5f).SetEase(Ease.OutBack);

		UnitController unit = windowModel.CurrentGameSessionController.ActiveStreetController.CurrentUnitController;
		// Converts the head's world position to canvas space through the main camera. The z value
		// is then forced to 0 so that the bubble stays in the canvas plane.
		Vector2 v = currentCanvas.GetComponent<RectTransform>().WorldToCanvasPosition(Camera.main, unit.UnitBones.HeadDeadAnchor.position);

		deadMessageAnchor.localPosition = v;
		deadMessageAnchor.localPosition = new Vector3(deadMessageAnchor.localPosition.x, deadMessageAnchor.localPosition.y, 0f);

		// Set last, so that LateUpdate starts following this unit only once the bubble is fully
		// placed.
		targetUnitController = unit;
	}

	protected virtual RectTransform GetTargetBubble()
	{
		UIReviveInGameWindowModel windowModel = Model as UIReviveInGameWindowModel;
		UnitController unit = windowModel.CurrentGameSessionController.ActiveStreetController.CurrentUnitController;

		// Hides every bubble first, so that only the chosen one is visible afterwards.
		foreach (BubbleLinker linker in bubblesContainer.PrefabsLinkers) {
			linker.Resource.gameObject.SetActive(false);
		}

		RectTransform targetResource = null;
		// The choice uses the head's world x: below 1 in magnitude picks Center, 1 or more picks
		// Right, and -1 or less picks Left. For example, x = 0.4 gives Center, 2 gives Right and
		// -3 gives Left.
		if (Mathf.Abs (unit.UnitBones.HeadDeadAnchor.position.x) < 1) {
			targetResource = bubblesContainer.GetResourceByType (BubbleType.Center);
		} else {
			if (unit.UnitBones.HeadDeadAnchor.position.x > 0) {
				targetResource = bubblesContainer.GetResourceByType (BubbleType.Right);
			} else {
				targetResource = bubblesContainer.GetResourceByType (BubbleType.Left);
			}
		}

		targetResource.gameObject.SetActive (true);
		return targetResource;
	}

	/// <summary>
	/// Runs after the frame's movement so the bubble follows the head's final position. It also
	/// refreshes the ad button every frame.
	/// </summary>
	protected virtual void LateUpdate()
	{
		if (targetUnitController != null) {
			Vector2 v = currentCanvas.GetComponent<RectTransform> ().WorldToCanvasPosition (Camera.main, targetUnitController.UnitBones.HeadDeadAnchor.position);

			deadMessageAnchor.localPosition = v;
			deadMessageAnchor.localPosition = new Vector3 (deadMessageAnchor.localPosition.x, deadMessageAnchor.localPosition.y, 0f);
		}

		UpdateAdVideoButton ();
	}

	public virtual void UpdateAdVideoButton()
	{
		if (IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.LastVideoAvailabilityState)
		{
			reviveForAdButton.interactable = true;
		}
		else
		{
			reviveForAdButton.interactable = false;
		}
	}

	#endregion
}

[System.Serializable]
public class BubbleLinker : NSResourceLinker<BubbleType, RectTransform>
{
}

[System.Serializable]
public class BubbleLinkerContainer : NSResourceContainer<BubbleType, RectTransform, BubbleLinker>
{
}
