/*
 * Holds the heroes window state: every unit storage item, the selected one, and callbacks for the
 * item list, selection and unlock. The callbacks are settable delegate properties, so assigning
 * one replaces earlier subscribers, while += adds to them.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIHeroesDepartmentWindowModel : UIMainPanelModel {

    public UIHeroesDepartmentWindowModel() {
    }

    public System.Action<List<UnitStorageItem>> OnRecivedUnitStorageItemsEvent {
        get;
        set;
    }

    public List<UnitStorageItem> CurrentUnitStorageItems {
        get;
        set;
    }

    public UnitStorageItem CurrentSelectedUnit {
        get;
        set;
    }

    public System.Action<UnitStorageItem> OnUnitSelectedEvent {
        get;
        set;
    }

    public System.Action OnUnitUnlockedEvent {
        get;
        set;
    }
}
