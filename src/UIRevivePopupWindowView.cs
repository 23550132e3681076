/*
 * Renders the revive popup. It shows the current medkit count and the cost of the next revive. On
 * show and on close it animates the panel's scale and the backdrop's alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class UIRevivePopupWindowView : IWUIWindowView
{
	#region Inspector Variables

	[SerializeField]
	private RectTransform viewAnchor;
	[SerializeField]
	private Image viewAnchorBack;

	[SerializeField]
	private Text currentMedkitLabel;
	[SerializeField]
	private Text reviveMedkitCostLabel;

	#endregion

	public override void UpdateView(IWWindowModel model)
	{
		base.UpdateView(model);

		UIRevivePopupWindowModel windowModel = model as UIRevivePopupWindowModel;

		ConsumableStorageItem storageItem = IWService<ConsumableItemsService, IConsumableItemsManager>.Instance.Manager.GetItemByType(ConsumableItemType.Medkit);
		currentMedkitLabel.text = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.GetStorageItemContainer(storageItem.Uid).Amount.ToString();

		var gameSessionController = IWService<GameSessionService, GameSessionController>.Instance.Manager;
		// Uses the same cost formula that UIRevivePopupWindowController charges, so the label
		// matches the amount removed.
		reviveMedkitCostLabel.text = string.Format("x{0}", gameSessionController.ActiveSession.RevivesAmount * 2 + 1);
	}

	public override void OnViewShow()
	{
		base.OnViewShow();

		// Tweens are tagged with this gameObject. Killing them first stops a running close
		// animation from fighting the new show animation, and the same happens in reverse on
		// close.
		DOTween.Kill(gameObject);
		viewAnchor.localScale = Vector3.zero;
		// Only alpha is zeroed here, keeping the backdrop's colour. It then fades to half opacity.
		viewAnchorBack.color = new Color(viewAnchorBack.color.r, viewAnchorBack.color.g, viewAnchorBack.color.b, 0f);
		viewAnchor.DOScale(new Vector3(1f, 1f, 1f), 0.2f).SetEase(Ease.OutBack).SetId(gameObject);
		viewAnchorBack.DOFade(0.5f, 0.2f).SetId(gameObject);
	}

	public override void OnViewClose()
	{
		base.OnViewClose();

		DOTween.Kill(gameObject);
		viewAnchor.DOScale(new Vector3(0f, 0f, 0f), 0.2f).SetEase(Ease.InBack).SetId(gameObject);
		viewAnchorBack.DOFade(0f, 0.2f).SetId(gameObject);
	}
}
