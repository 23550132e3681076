/*
 * Extends the order progress bar with an icon for the order's item type and a pooled customer
 * placed under an anchor. Each InitView returns any previous customer to the pool before it
 * creates one for the order's active customer, so only one customer stays attached.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOrderProgressCustomViewController : UIOrderProgressViewController
{
    [SerializeField]
    private Image itemIcon;
    [SerializeField]
    private RectTransform pin;
    [SerializeField]
    private RectTransform customerAnchor;

    private CustomerController customerController;

    public RectTransform Pin { get => pin; set => pin = value; }
    public Image ItemIcon { get => itemIcon; set => itemIcon = value; }

    public override void InitView(Order entity)
    {
        base.InitView(entity);

        // The sprite id is built from the item type's enum name, so an item type named X gives
        // icon.order/item/X.
        itemIcon.sprite = IWService<IconService, IconManager>.Instance.Manager
        .GetSpriteById($"icon.order/item/{entity.OrderItemType.ToString()}");

        if (customerController != null)
        {
            IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(customerController);
        }

        customerController = IWService<NSPoolService, INSPoolManager>.Instance.Manager
        .Create<CustomerController>(entity.GetActiveCustomer().Uid, true);

        customerController.Init(entity.GetActiveCustomer());

        // After parenting, local position, scale and rotation are reset so the pooled object sits
        // exactly on the anchor, whatever transform it had before.
        customerController.CachedTransform.SetParent(customerAnchor);
        customerController.CachedTransform.localPosition = Vector3.zero;
        customerController.CachedTransform.localScale = Vector3.one;
        customerController.CachedTransform.localRotation = Quaternion.identity;
    }

    public override void UpdateView(Order entity)
    {
        base.UpdateView(entity);



    }
}
