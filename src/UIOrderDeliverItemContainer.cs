/*
 * Item container for order item types. In Awake, after base.Awake, its default item view is set to
 * the serialized deliver view.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOrderDeliverItemContainer : NSUIEntityItemContainer<OrderItemType> {

    [SerializeField]
    private UIOrderDeliverItemViewController orderDeliverItemViewController;

    public UIOrderDeliverItemContainer() {
    }

    protected override void Awake(){
        base.Awake();
        DefaultEntityItemViewController = orderDeliverItemViewController;
    }
}
