/*
 * Window view for browsing units in a snapping carousel. When the model delivers the unit list, it
 * fills the carousel and sizes the dot indicator. Each scroll to a unit redraws the side panel as
 * owned (select or selected button), level-locked (required level and progress) or buyable
 * (purchase button). It also sets the title and description, stores the unit as the model's
 * current selection and moves the dot. After a scroll ends on a unit outside the team, a speech
 * bubble appears at the unit's head; starting a drag hides it.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using TMPro;
using System;

public class UIHeroesDepartmentWindowView : UIMainPanelView
{
	[SerializeField]
	private UIUnitItemsContainer unitItemsContainer;

	[SerializeField]
	private NSUIScrollViewController scrollViewController;

	[SerializeField]
	private NSUIScrollBarDotsViewController scrollBarDotsViewController;

	[SerializeField]
	private TMP_Text unitTitleLabel;

	[SerializeField]
	private TMP_Text unitDescriptionLabel;

	[SerializeField]
	private RectTransform selectUnitButtonView;

	[SerializeField]
	private RectTransform selectedUnitButtonView;

	[SerializeField]
	private IWUISubWindowLinker unlockUnitButtonLinker;

	[SerializeField]
	private TMP_Text unlockLevelLabel;

	[SerializeField]
	private UIRangedProgressBar unlockProgressBar;

	[SerializeField]
	private RectTransform unlockPanelView;

	/// <summary>
	/// Looked up in InitView; the buyable branch of the scroll handler uses it to configure the
	/// purchase button.
	/// </summary>
	private UIPurchaseButtonViewController unlockUnitButtonViewController;

	[SerializeField]
	private UIOrderDeliverItemContainer orderDeliverItemContainer;

	[SerializeField]
	private UIBubbleUnitMassageViewController bubbleMessageViewController;

	public override void OnModelCreated (IWWindowModel model)
	{
		base.OnModelCreated (model);

		// The carousel events are hooked here, once a model exists, so the handlers can read it
		// through Model.
		UIHeroesDepartmentWindowModel localModel = model as UIHeroesDepartmentWindowModel;

		localModel.OnRecivedUnitStorageItemsEvent += OnRecivedUnitStorageItemsEventHandler;

		scrollViewController.OnBeginScrollToItemEvent += OnScrollToItemEventHandler;
		scrollViewController.OnEndScrollToItemEvent += OnEndScrollToItemEventHandler;
		scrollViewController.OnBeginDragEvent += OnBeginDragEventHandler;
	}

	public override void UpdateView (IWWindowModel model)
	{
		base.UpdateView (model);

		UIHeroesDepartmentWindowModel localModel = Model as UIHeroesDepartmentWindowModel;

		// A null selection leaves the carousel where it is. Otherwise scrolling to the unit reruns
		// the scroll handler, which redraws the panel.
		if (localModel.CurrentSelectedUnit != null) {
			SelectUnit (localModel.CurrentSelectedUnit);
		}

		// UpdateItems only rebinds views made in InitView, so order items beyond that count are
		// not shown.
		orderDeliverItemContainer.UpdateItems (IWService<OrderService, OrderManager>.Instance.Manager.GetAllOrderItems ());
	}

	void OnRecivedUnitStorageItemsEventHandler (List<UnitStorageItem> unitStorageItems)
	{
		// CreateItems appends views rather than replacing them, so each delivery of the list adds
		// a full set of units.
		unitItemsContainer.CreateItems (unitStorageItems);
		// One dot per unit, so a dot index matches a carousel sibling index.
		scrollBarDotsViewController.InitView (unitStorageItems.Count);
	}

	public override void InitView (IWWindowModel model)
	{
		base.InitView (model);

		// The true argument includes inactive children, so the button is found even while its
		// linker object is hidden.
		unlockUnitButtonViewController = unlockUnitButtonLinker.
			GetComponentInChildren<UIPurchaseButtonViewController> (true);

		// Clearing first means that running InitView again does not duplicate the order views.
		orderDeliverItemContainer.ClearItems ();
		orderDeliverItemContainer.CreateItems (IWService<OrderService, OrderManager>.Instance.Manager.GetAllOrderItems ());
	}

	void OnBeginDragEventHandler (NSUIScrollItem scrollItem)
	{
		// The bubble belongs to the unit that was centred, so it is hidden as soon as the player
		// drags away.
		bubbleMessageViewController.HideBubble ();
	}

	void OnEndScrollToItemEventHandler (NSUIScrollItem scrollItem)
	{
		// The scroll item's object is expected to also carry the unit view.
		UIUnitItemViewController unitViewController = scrollItem.GetComponent<UIUnitItemViewController> ();

		if (!IWService<UnitsService, IUnitsStorageManager>.Instance.Manager.IsInTeam (unitViewController.CurrentEntity)) {
			//show bubble massage

			UnitBones unitBones = unitViewController.GetComponentInChildren<UnitBones> ();

			// Only the unit's first delivering item is mentioned, so the unit needs at least one.
			OrderItemType orderItemType = unitViewController.CurrentEntity.DeliveringItems [0];

			string itemText = IWService<OrderService, OrderManager>.Instance.Manager.GetInlineTextIcon (orderItemType);

			// The inline icon text is inserted into the localized template; if the key has no
			// text, "no text" is used.
			string messageText = string.Format (IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid ("unknown.recipe.bubble.hire.me.to.deliver", "no text"), itemText);

			bubbleMessageViewController.ShowBubble (new BubbleData () {
				Message = messageText
			}, unitBones.HeadFrontAnchor, true);
			// After showing the bubble, its position is also set directly to the unit's head
			// anchor.
			bubbleMessageViewController.CachedTransform.position = unitBones.HeadFrontAnchor.position;
		}
	}

	void OnScrollToItemEventHandler (NSUIScrollItem scrollItem)
	{
		UIUnitItemViewController currentItemUnitViewController = scrollItem.GetComponent<UIUnitItemViewController> ();
		UIHeroesDepartmentWindowModel windowModel = Model as UIHeroesDepartmentWindowModel;

		// All four panel parts are hidden first; each branch below then turns exactly one of them
		// back on.
		unlockUnitButtonLinker.gameObject.SetActive (false);
		selectUnitButtonView.gameObject.SetActive (false);
		selectedUnitButtonView.gameObject.SetActive (false);
		unlockPanelView.gameObject.SetActive (false);

		bubbleMessageViewController.HideBubble ();

		// A unit counts as owned when its Uid is a key in the profile's purchased items.
		if (IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.PurchasedStorageItems.ContainsKey (currentItemUnitViewController.CurrentEntity.Uid)) {
			
			//is_unlocked
			if (IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.SelectedUnit != currentItemUnitViewController.CurrentEntity.CurrentUnitType) {
				selectUnitButtonView.gameObject.SetActive (true);
			}
			else {
				selectedUnitButtonView.gameObject.SetActive (true);
			}
		}
		else if (currentItemUnitViewController.CurrentEntity.NeedPlayerLevel >
			IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentPlayerLevel.CurrentLevel) {
			//level_locked

			unlockPanelView.gameObject.SetActive (true);
			// The localized template receives the required level as its first format argument.
			unlockLevelLabel.text = string.Format (IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid ("label.unlock.at", "no text"), currentItemUnitViewController.CurrentEntity.NeedPlayerLevel);

			// The bar receives the required level and the player's current level.
			unlockProgressBar.UpdateView (currentItemUnitViewController.CurrentEntity.NeedPlayerLevel,
				IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentPlayerLevel.CurrentLevel);
		}
		else {

			//lockedItem
			unlockUnitButtonLinker.gameObject.SetActive (true);
			IShopItem shopItem = IWService<ShopService, ShopManager>.Instance.Manager.
				GetShopItemByPurchaseableItem (currentItemUnitViewController.CurrentEntity);
			// The button only starts a purchase when pressed, not while this handler runs.
			unlockUnitButtonViewController.UpdateView (shopItem, IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid ("label.buy", "no text"), (wantPurchaseItem) => {
				// This buys the model's current selection at the moment of the press, which the
				// end of this handler has set to the shown unit.
				IWService<ShopService, ShopManager>.Instance.Manager.PurchaseItem (windowModel.CurrentSelectedUnit, (purchasedItem) => {
					// Redrawing scrolls back to the current unit, which reruns this handler so the
					// panel switches to the owned branch.
					UpdateView (Model);
					if (windowModel.OnUnitUnlockedEvent != null) {
						windowModel.OnUnitUnlockedEvent ();
					}
				});
			});

		}

		// Text keys are built from the unit's Uid with "description." and "title." prefixes.
		unitDescriptionLabel.text = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid ("description." + currentItemUnitViewController.CurrentEntity.Uid, "no text");
		unitTitleLabel.text = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid ("title." + currentItemUnitViewController.CurrentEntity.Uid, "no text");

		// Stores the shown unit as the model's selection and notifies listeners, whichever branch
		// ran above.
		windowModel.CurrentSelectedUnit = currentItemUnitViewController.CurrentEntity;
		if (windowModel.OnUnitSelectedEvent != null) {
			windowModel.OnUnitSelectedEvent (currentItemUnitViewController.CurrentEntity);
		}

		// The dot follows the item's sibling index.
		scrollBarDotsViewController.UpdateView (scrollItem.ItemIndex);
	}

	void SelectUnit (UnitStorageItem unitStorageItem)
	{
		// Linear search over the carousel views, matching on unit type.
		for (int i = 0; i < unitItemsContainer.Items.Count; i++) {
			// Each view is expected to be a unit view; another type would give null and fail on
			// the CurrentEntity access.
			UIUnitItemViewController item = unitItemsContainer.Items [i] as UIUnitItemViewController;

			if (unitStorageItem.CurrentUnitType == item.CurrentEntity.CurrentUnitType) {
				NSUIScrollItem scrollItem = item.GetComponent<NSUIScrollItem> ();
				// If the carousel has a single child, ScrollToItem fires no events and the panel
				// is not redrawn.
				scrollViewController.ScrollToItem (scrollItem);
				// Stops at the first match; if nothing matches, the carousel stays where it is.
				return;
			}
		}
	}

}
