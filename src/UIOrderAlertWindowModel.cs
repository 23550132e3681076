/*
 * Shared state between the order alert controller and its view: the shown order and two callbacks.
 */
using System;
using UnityEngine;

public class UIOrderAlertWindowModel : IWWindowModel
{
    public Order CurrentOrder
    {
        get; set;
    }

    public Action<UnitStorageItem> OnUnitPurchasedEvent
    {
        get; set;
    }

    public Action<Order> OnShowOrderInfoEvent
    {
        get; set;
    }
}
