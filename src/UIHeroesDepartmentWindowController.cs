/*
 * Runs the heroes window. The model it creates is wired to select and unlock callbacks, and on
 * init it is filled with every unit storage item. On show, the window opens at the unit the
 * profile has selected. The select button writes the chosen unit into the profile, refreshes the
 * view, closes the window after 0.5 s and logs an analytics event. Unlocking runs the same select
 * path and then logs a purchase event.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIHeroesDepartmentWindowController : UIMainPanelController {

    public UIHeroesDepartmentWindowController() {
    }

    public override IWWindowModel CreateModel(){
        UIHeroesDepartmentWindowModel entity = new UIHeroesDepartmentWindowModel ();
        entity.OnUnitSelectedEvent += OnUnitSelectedEventHandler;
        entity.OnUnitUnlockedEvent += OnUnitUnlockedEventHandler;
        return entity;
    }   

    public override void UpdateWindow(IWUIWindow window){
        base.UpdateWindow(window);
    }   

    public override void InitWindow(IWUIWindow window){
        base.InitWindow(window);

        UIHeroesDepartmentWindowModel entity = Model as UIHeroesDepartmentWindowModel;
        // The items are copied into a new list that the model keeps. Any listener receives that
        // same list instance.
        List<UnitStorageItem> list = new List<UnitStorageItem> ();
        list.AddRange (IWService<UnitsService, IUnitsStorageManager>.Instance.Manager.GetAllUnitStorageItems ());
        entity.CurrentUnitStorageItems = list;
        if (entity.OnRecivedUnitStorageItemsEvent != null) {
            entity.OnRecivedUnitStorageItemsEvent.Invoke (list);
        }
    }   

    public override void ShowWindow(IWUIWindow window){
        base.ShowWindow(window);
        ShowWindowAtHero (IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.SelectedUnit);
        IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent ("Screens:Characters");
    }

    public virtual void ShowWindowAtHero (UnitType unitType) {
        UIHeroesDepartmentWindowModel entity = Model as UIHeroesDepartmentWindowModel;
        // Only the unit type is set; the item is a new object, not one taken from
        // CurrentUnitStorageItems.
        entity.CurrentSelectedUnit = new UnitStorageItem () { CurrentUnitType = unitType };
        WindowView.UpdateView (entity);
    }

    void OnUnitSelectedEventHandler (UnitStorageItem selectedUnitItem) {
    }

    public void OnUnitSelectButtonEvent () {
        UIHeroesDepartmentWindowModel entity = Model as UIHeroesDepartmentWindowModel;
        // The profile is written before the view update and the log, so both see the newly chosen
        // unit.
        IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.SelectedUnit = entity.CurrentSelectedUnit.CurrentUnitType;
        WindowView.UpdateView (entity);
        CloseCurrentWindow (0.5f);
        IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent (string.Format ("Characters:{0}:Selected", IWService<UnitsService, IUnitsStorageManager>.Instance.Manager.GetRefactorUnitName (IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.SelectedUnit)));
    }

    /// <summary>
    /// Unlocking logs "Selected" and then "Purchased" for the same unit, and it closes the window
    /// through the select path.
    /// </summary>
    void OnUnitUnlockedEventHandler () {
        OnUnitSelectButtonEvent ();
        IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent (string.Format ("Characters:{0}:Purchased", IWService<UnitsService, IUnitsStorageManager>.Instance.Manager.GetRefactorUnitName (IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.SelectedUnit)));
    }
}
