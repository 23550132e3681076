/*
 * Shows a rival's item request as progress from the player's current amount toward the required
 * amount. Only one of two kick-away buttons is visible, depending on whether the request is met.
 * It also shows a localized description carrying the next experience multiplier.
 */
using UnityEngine;
using TMPro;

public class UIRivalInfoPopupWindowView : UIBubblePopupWindowView {
	
	#region Serialized Variables

	[SerializeField]
	private UIRangedProgressBar rangedProgressBar;

	[SerializeField]
	private RectTransform kickAwayButtonNormal;
	[SerializeField]
	private RectTransform kickAwayButtonDisabled;

	[SerializeField]
	private TMP_Text descriptionLabel;

	#endregion
	
	#region Implemented IWUIWindowView Methods
	
	public override void UpdateView(IWWindowModel model)
	{
		base.UpdateView(model);
		
		UIRivalInfoPopupWindowModel windowModel = model as UIRivalInfoPopupWindowModel;
		
		// With no rival set, only the base view update runs.
		if (windowModel.CurrentRival != null)
		{
			int itemAmountOnHaveNow = IWService<ConsumableItemsService, IConsumableItemsManager>.Instance.Manager.GetCurrentItemAmount(windowModel.CurrentRival.ItemRequest.ItemType);
			rangedProgressBar.UpdateView(windowModel.CurrentRival.ItemRequest.Amount, itemAmountOnHaveNow);
			// The request is met when the owned amount is at least the required amount. For
			// example, needing 5 and having 3 shows the disabled button, while having 5 shows the
			// normal one.
			this.ReadyToKickAwayView(itemAmountOnHaveNow >= windowModel.CurrentRival.ItemRequest.Amount);
			
			int expMultiplier = IWService<AbilityService, AbilityManager>.Instance.Manager.GetNextExpMultiplier();
			// The multiplier is inserted into the localized message text with string.Format.
			descriptionLabel.text = string.Format(IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("message.rival.kickaway2", "no text"), expMultiplier);
		}
	}

	#endregion	
	#region Public members

	/// <summary>
	/// Exactly one of the two buttons is active for either value of state.
	/// </summary>
	public virtual void ReadyToKickAwayView(bool state)
	{
		kickAwayButtonNormal.gameObject.SetActive(state);
		kickAwayButtonDisabled.gameObject.SetActive(!state);
	}

	#endregion
}
