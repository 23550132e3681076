/*
 * Controller for the level-up window. ShowLevelUp stores a close callback on the model, fires the
 * model's show event and logs two analytics events. The close button handler closes the window,
 * passing 0.5. ShowUnlockedUnit opens the heroes window, focused on the unit that unlocks at the
 * player's current level.
 */
using System;

public class UILevelUpWindowController : IWWindowController
{
	public override IWWindowModel CreateModel ()
	{
		UILevelUpWindowModel windowModel = new UILevelUpWindowModel ();
		return windowModel;
	}

	public override void UpdateWindow (IWUIWindow window)
	{
		base.UpdateWindow (window);
	}

	#region API

	public virtual void CloseLevelUpButtonEvent ()
	{
		CloseCurrentWindow (0.5f);
	}

	public virtual void ShowLevelUp (Action onCloseEvent)
	{
		// Model must be the level-up model built by CreateModel; otherwise the cast gives null.
		UILevelUpWindowModel windowModel = Model as UILevelUpWindowModel;
		// The callback is only stored here and is not invoked by this controller.
		windowModel.OnCloseLevelUpEvent = onCloseEvent;
		if (windowModel.OnShowLevelUpEvent != null) {
			windowModel.OnShowLevelUpEvent ();
		}
		// Two design events are logged: a screen view, then a game event that carries the player's
		// current level as its value.
		IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent ("Screens:LevelUp");
		IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent ("Game:LevelUp", IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentPlayerLevel.CurrentLevel);
	}

	public virtual void ShowUnlockedUnit ()
	{
		int currentPlayerLevel = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentPlayerLevel.CurrentLevel;
		// Assumes some unit unlocks at exactly the current level; a null result would fail on the
		// next call.
		UnitStorageItem unitStorageItem = IWService<UnitsService, IUnitsStorageManager>.Instance.Manager.GetUnitUnlockedAtLevel (currentPlayerLevel);

		// The window is opened by its name string, and its controller must be the heroes
		// department controller.
		UIHeroesDepartmentWindowController windowController = IWUIManager.Instance.ShowWindow ("HeroesDepartmentWindow").WindowController as UIHeroesDepartmentWindowController;
		windowController.ShowWindowAtHero (unitStorageItem.CurrentUnitType);
	}

	#endregion
}
