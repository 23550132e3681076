/*
 * Runs the revive popup. It stores a caller-supplied callback in the model and invokes it once a
 * revive is granted. A paid revive costs RevivesAmount * 2 + 1 medkits. If the player has fewer
 * medkits than that, a message popup offers the shop and nothing is charged. The free revive skips
 * both the cost and the revive counter.
 */
using UnityEngine;

public class UIRevivePopupWindowController : IWWindowController
{
	#region Implemented IWWindowController Properties & Methods

	public override IWWindowModel CreateModel()
	{
		UIRevivePopupWindowModel windowModel = new UIRevivePopupWindowModel();

		return windowModel;
	}

	public override void UpdateWindow(IWUIWindow window)
	{
		base.UpdateWindow(window);
	}

	/// <summary>
	/// Must be called after the model exists, because the callback lives on the model.
	/// </summary>
	public virtual void InitRevivePopup(System.Action onReviveEvent)
	{
		UIRevivePopupWindowModel windowModel = Model as UIRevivePopupWindowModel;
		windowModel.OnReviveEvent = onReviveEvent;
	}

	public virtual void OnReviveButtonEvent()
	{
		ConsumableStorageItem storageItem = IWService<ConsumableItemsService, IConsumableItemsManager>.Instance.Manager.GetItemByType(ConsumableItemType.Medkit);
		StorageItemContainer itemContainer = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.GetStorageItemContainer(storageItem.Uid);

		GameSessionController gameSessionController = IWService<GameSessionService, GameSessionController>.Instance.Manager;
		int reviveMedkitCount = gameSessionController.ActiveSession.RevivesAmount * 2 + 1;

		// Example: on the second revive the cost is 3, so a player with 2 medkits gets the popup.
		// Confirming opens the Items shop tab, cancelling does nothing, and the method returns
		// without charging.
		if (itemContainer.Amount < reviveMedkitCount)
		{
			UIPopupWindowController messageWindowController = IWUIManager.Instance.ShowWindow("PopupWindow").WindowController as UIPopupWindowController;
			messageWindowController.ShowPopup(IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("message.not.enough.medkits", "no text"), 
											  IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.not.enough.medkits", "no text"),
											  delegate {

												UIShopWindowController.OpenShop(ShopTabType.Items);

											}, 
											  delegate {
			});

			return;
		}

		// The counter is raised in the same step as the charge, so the next paid revive costs two
		// more.
		gameSessionController.ActiveSession.RevivesAmount++;
		IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.RemoveStorageItem(storageItem.Uid, reviveMedkitCount);

		// The window starts closing before the callback runs.
		CloseCurrentWindow(0.5f);

		UIRevivePopupWindowModel windowModel = Model as UIRevivePopupWindowModel;
		if (windowModel.OnReviveEvent != null)
			windowModel.OnReviveEvent();
	}

	public virtual void OnFreeReviveButtonEvent()
	{
		// No medkits are removed and RevivesAmount is unchanged, so a free revive does not raise
		// the next cost.
		CloseCurrentWindow(0.5f);

		UIRevivePopupWindowModel windowModel = Model as UIRevivePopupWindowModel;
		if (windowModel.OnReviveEvent != null)
			windowModel.OnReviveEvent();
	}

	#endregion
}
