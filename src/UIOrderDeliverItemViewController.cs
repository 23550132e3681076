/*
 * Shows one order item type. The colour icon and the grayscale icon get the same sprite, and the
 * active or inactive variant is chosen by whether the order manager says the item can be
 * delivered. Select fills in the localised name and shows the highlight; Deselect hides it.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class UIOrderDeliverItemViewController : NSUIEntityItemViewController<OrderItemType> {

    [SerializeField]
    private Image itemIcon;

    [SerializeField]
    private Image grayscaleIcon;

    [SerializeField]
    private Transform activeItem;

    [SerializeField]
    private Transform unactiveItem;

    [SerializeField]
    private TMP_Text itemNameLabel;

    [SerializeField]
    private Transform selectionView;

    public UIOrderDeliverItemViewController() {
    }

    public override void UpdateView(OrderItemType entity){
        base.UpdateView(entity);
        itemIcon.sprite = IWService<IconService, IconManager>.Instance.Manager.GetOrderItemIcon (entity);
        grayscaleIcon.sprite = IWService<IconService, IconManager>.Instance.Manager.GetOrderItemIcon (entity);
        // Exactly one of the two variants is active after this branch.
        if (IWService<OrderService, OrderManager>.Instance.Manager.IsCanDeliver (entity)) {
            activeItem.gameObject.SetActive (true);
            unactiveItem.gameObject.SetActive (false);
        } else {
            activeItem.gameObject.SetActive (false);
            unactiveItem.gameObject.SetActive (true);
        }
        // Every refresh clears the highlight, so a selected item has to be selected again after
        // UpdateView.
        selectionView.gameObject.SetActive (false);
    }

    public override void InitView(OrderItemType entity){
        base.InitView(entity);
        // InitView runs the full UpdateView, so the first display already has the icons, the
        // deliverable state and the cleared selection.
        UpdateView (entity);
    }

    public virtual void Select () {
        // The name key is "title.recipe." followed by the enum member's name. If no text is found,
        // "no text" is shown.
        itemNameLabel.text = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid (string.Format ("title.recipe.{0}", CurrentEntity.ToString ()), "no text");
        selectionView.gameObject.SetActive (true);
    }

    public virtual void Deselect () {
        selectionView.gameObject.SetActive (false);
    }
}
