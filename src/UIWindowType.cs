/// <summary>
/// String names passed to IWUIManager.ShowWindow to pick a window, as in
/// ShowWindow(UIWindowType.CityWindow). Most constants equal their field names, but three differ:
/// ReviveWindow is "ReviveInGameWindow", ResultWindow is "ResultDefaultWindow" and
/// PurchaseConfirmPopup is "PurchaseConfirmWindow". A lookup that spells out the field name would
/// miss these three, so callers go through the constants.
/// </summary>
public class UIWindowType
{
	public const string GameFieldWindow = "GameFieldWindow";

	public const string DebugGameSceneWindow = "DebugGameSceneWindow";

	public const string ReviveWindow = "ReviveInGameWindow";

	public const string ResultWindow = "ResultDefaultWindow";

	public const string PauseWindow = "PauseWindow";

	public const string PopupWindow = "PopupWindow";

	public const string MainPanelWindow = "MainPanelWindow";

	public const string ShopWindow = "ShopWindow";

	public const string HeroesDepartmentWindow = "HeroesDepartmentWindow";

	public const string MissionsWindow = "MissionsWindow";

	public const string LevelUpWindow = "LevelUpWindow";

	public const string CityWindow = "CityWindow";

	public const string LoadingWindow = "LoadingWindow";

	public const string StageInfoPopupWindow = "StageInfoPopupWindow";

	public const string PurchaseConfirmPopup = "PurchaseConfirmWindow";

	public const string SplashWindow = "SplashWindow";

	public const string ProfileWindow = "ProfileWindow";

	public const string ConfigWindow = "ConfigWindow";

	public const string OrderAlertWindow = "OrderAlertWindow";

	public const string SettingsWindow = "SettingsWindow";

	public const string SpinnerWindow = "SpinnerWindow";

	public const string InfoPopupWindow = "InfoPopupWindow";

	public const string RewardPopupWindow = "RewardPopupWindow";

	public const string CreditsWindow = "CreditsWindow";

	public const string SyncProgressWindow = "SyncProgressWindow";

	public const string RivalInfoPopupWindow = "RivalInfoPopupWindow";

	public const string GiftPopupWindow = "GiftPopupWindow";

	public const string AbilityRewardPopupWindow = "AbilityRewardPopupWindow";

	public const string RateUpWindow = "RateUpWindow";
}
