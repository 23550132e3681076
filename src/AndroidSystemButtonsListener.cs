/*
 * Maps the Android back key, which Unity reports as KeyCode.Escape, to an action on whatever
 * window IWUIManager reports as topmost. Update polls each frame for the key's release and calls
 * OnAndroidBackButton, which switches on that window's name. On the main panel it opens a quit
 * confirmation popup, most popups and panels are closed with a short delay, and the revive,
 * game-field and level-up windows are sent to their own controller handlers. Both methods are
 * virtual, so a subclass can change the mapping.
 */
using UnityEngine;

public class AndroidSystemButtonsListener : MonoBehaviour
{
	protected virtual void Update()
	{
		// GetKeyUp is true only on the frame the key is released, so holding the key down does not
		// repeat the action.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
            OnAndroidBackButton();
		}
	}

    protected virtual void OnAndroidBackButton()
    {
    	// With no window open, the back key does nothing.
    	IWUIWindow window = IWUIManager.Instance.GetTopWindow();
    	
    	if (window == null)
    	{
    		return;
    	}
    	
    	string windowName = window.WindowName;
    	
    	switch(windowName)
    	{
    		case "MainPanelWindow":
				
                // If the popup shown here becomes the top window, a second back press reaches the
                // "PopupWindow" case below and closes it instead of quitting.
                UIPopupWindowController quitWindowController = (IWUIManager.Instance.ShowWindow("PopupWindow").WindowController as UIPopupWindowController);
                quitWindowController.ShowPopup(
					message: IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("message.quit.game", "no text"),
					title: IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.quit.game", "no text"),
					yesLabel: IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.yes", "no text"),
					noLabel: IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.no", "no text"),
					onConfirmed: () =>
					{
						// Application.Quit has no effect when running inside the Unity editor.
						Application.Quit();
					},
					onCanceled: () =>
					{
						
					});
    		
    			break;
			
			case "RateUpWindow":
			case "PopupWindow":
			case "InfoPopupWindow":
			case "PurchaseConfirmWindow":
				// Each case relies on the named window carrying this controller type, because the
				// as cast yields null for any other type.
				UIPopupWindowController popupWindowController = window.WindowController as UIPopupWindowController;
				// Popups close with 0.2 passed as the delay, while full panels further down pass
				// 0.5.
				popupWindowController.CloseCurrentWindow(0.2f);
				break;
			
			case "StageInfoPopupWindow":
			case "RivalInfoPopupWindow":
				UIBubblePopupWindowController bubblePopupWindowController = window.WindowController as UIBubblePopupWindowController;
				bubblePopupWindowController.CloseCurrentWindow(0.2f);
				break;
			
    		case "ShopWindow":
    		case "MissionsWindow":
            case "HeroesDepartmentWindow":
				UIMainPanelController mainPanelController = window.WindowController as UIMainPanelController;
				mainPanelController.CloseCurrentWindow(0.5f);
				break;
				
    		case "SettingsWindow":
				UISettingsWindowController settingsWindowController = window.WindowController as UISettingsWindowController;
				settingsWindowController.CloseCurrentWindow(0.5f);
				break;
				
    		case "OrderAlertWindow":
				UIOrderAlertWindowController orderAlertWindowController = window.WindowController as UIOrderAlertWindowController;
				orderAlertWindowController.CloseCurrentWindow(0.5f);
				break;
				
			case "PauseWindow":
				UIPauseWindowController pauseWindowController = window.WindowController as UIPauseWindowController;
				pauseWindowController.CloseCurrentWindow(0.5f);
				break;
				
			case "ReviveInGameWindow":
				UIReviveInGameWindowController reviveInGameWindowController = window.WindowController as UIReviveInGameWindowController;
				// On the revive screen, back runs the home-button handler instead of closing the
				// window.
				reviveInGameWindowController.OnHomeButtonEvent();
				break;
				
			case "GameFieldWindow":
				UIGameFieldWindowController gameFieldWindowController = window.WindowController as UIGameFieldWindowController;
				// During play, back calls the game field's pause-button handler.
				gameFieldWindowController.OnPauseButtonEventHandler();
				break;
				
            case "LevelUpWindow":
                UILevelUpWindowController levelUpWindowController = window.WindowController as UILevelUpWindowController;
                levelUpWindowController.CloseLevelUpButtonEvent();
                break;

            case "ProfileWindow":
                UIProfileWindowController profileWindowController = window.WindowController as UIProfileWindowController;
                profileWindowController.CloseCurrentWindow(0.5f);
                break;

			// Windows not listed above ignore the back key.
			default:
    			break;
    	}
    }
}
