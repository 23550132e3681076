/*
 * Runs the rival info bubble. It anchors the popup at a rival marker, stores the rival in the
 * model and redraws. Kicking away removes the rival, queues the rival's gift, refreshes the map
 * regions and gifts, and then closes the popup.
 */
using UnityEngine;

public class UIRivalInfoPopupWindowController : UIBubblePopupWindowController {

	#region Nonserialized Variables
	
	private RivalMarker rivalMarker;
	
	#endregion
	
	#region Implemented IWWindowController Properties & Methods
	
	public override IWWindowModel CreateModel()
	{
		UIRivalInfoPopupWindowModel windowModel = new UIRivalInfoPopupWindowModel();
		
		return windowModel;
	}
	
	public override void UpdateWindow(IWUIWindow window)
	{
		base.UpdateWindow(window);
	}
	
	/// <summary>
	/// The rival is stored before UpdateWindow, so the view reads the new rival when it redraws.
	/// </summary>
	public virtual void ShowRival(Rival rival, Transform marker)
	{
		ShowAt(marker);
		
		rivalMarker = marker.GetComponent<RivalMarker>();
		
		UIRivalInfoPopupWindowModel windowModel = Model as UIRivalInfoPopupWindowModel;
		windowModel.CurrentRival = rival;
		
		UpdateWindow(Window);
	}
	
	public virtual void KickAway()
	{
		UIRivalInfoPopupWindowModel windowModel = Model as UIRivalInfoPopupWindowModel;

		IWService<RivalsService, RivalsManager>.Instance.Manager.KickAwayRival(windowModel.CurrentRival);
		
		// The gift is looked up after the kick, using the same rival instance still held in the
		// model.
		Gift giftForRemoved = IWService<GiftsService, GiftsManager>.Instance.Manager.GetGiftForRival(windowModel.CurrentRival);		
		IWService<GiftsService, GiftsManager>.Instance.Manager.AddGiftToQueue(giftForRemoved);
		
		IWSingletonMonoBehaviour<MapController>.Instance.UpdateRegions();
		IWSingletonMonoBehaviour<MapController>.Instance.CheckGifts(false);

		// The popup closes only after the map has been refreshed.
		CloseCurrentWindow(0.2f);
	}

	#endregion
}
