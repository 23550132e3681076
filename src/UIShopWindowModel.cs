/*
 * Holds the data shared by the shop window controller and view: the selected tab, a tab change
 * callback, and the item lists for the bonus, items and coins tabs. The four serializable classes
 * close the generic resource linker and container types over ShopTabType. Each one maps a tab to
 * either its tab button controller or its page RectTransform, so these mappings can be filled in
 * the inspector.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class ShopTabLinker : NSResourceLinker<ShopTabType, UITabButtonViewController>
{
}

[System.Serializable]
public class ShopTabLinkerContainer : NSResourceContainer<ShopTabType, UITabButtonViewController, ShopTabLinker>
{
}

[System.Serializable]
public class ShopTabViewLinker : NSResourceLinker<ShopTabType, UnityEngine.RectTransform>
{
}

[System.Serializable]
public class ShopTabViewLinkerContainer : NSResourceContainer<ShopTabType, UnityEngine.RectTransform, ShopTabViewLinker>
{
}

public class UIShopWindowModel : UIMainPanelModel
{
    public ShopTabType SelectedShopTabIndex
    {
        get;
        set;
    }

    public Action OnTabSelectionChangedEvent
    {
        get;
        set;
    }


    public Action<List<BonusStorageItem>> OnRecivedBonusStorageItemsEvent
    {
        get;
        set;
    }

    public List<BonusStorageItem> CurrentBonusStorageItems
    {
        get;
        set;
    }

    public List<ConsumableStorageItem> CurrentConsumableStorageItems
    {
        get;
        set;
    }

    public List<ConsumableStorageItem> CurrentCashStorageItems
    {
        get;
        set;
    }
}
