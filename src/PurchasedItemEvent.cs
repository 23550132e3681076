/*
 * Game event that pairs a purchased item with its target shop item.
 */
using UnityEngine;

// 아이템 구매
public class PurchasedItemEvent : GameEvent {

  public IPurchaseableItem PurchasedItem {
    get;
    set;
  }

  public IShopItem TargetShopItem {
    get;
    set;
  }

}
