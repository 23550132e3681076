/*
 * A bubble popup describing one order for a map stage marker, closing on map drag or click like
 * its base. ShowOrder stores the order in the model, lets the view fill its details through
 * OnShowOrderEvent, places the bubble with ShowAt, and marks the marker's StageMarker selected;
 * CloseWindow clears that selection again. The start button either launches a session with the
 * order or opens the order alert. The ad button requests a rewarded video keyed to the order and
 * then closes the popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIStageInfoPopupWindowController : UIBubblePopupWindowController
{
	#region Inspector variables

	#endregion

	#region Private fields

	private StageMarker selectedStageMarker;

	#endregion

	#region Public members

	public override IWWindowModel CreateModel()
	{
		var windowModel = new UIStageInfoPopupWindowModel();
		return windowModel;
	}

	public override void UpdateWindow(IWUIWindow window)
	{
		base.UpdateWindow(window);
	}

	#endregion

	#region Inner members

	public virtual void ShowOrder(Order order, Transform marker)
	{
		var infoModel = Model as UIStageInfoPopupWindowModel;
		infoModel.CurrentOrder = order;

		if (infoModel.OnShowOrderEvent != null)
		{
			infoModel.OnShowOrderEvent.Invoke (order);
		}

		ShowAt (marker);


		// The old selection is cleared, then the marker's StageMarker is selected. The marker must
		// carry one, because GetComponent would return null and SelectMarker would throw when
		// setting IsSelected.
		DeselectMarker();
		selectedStageMarker = marker.GetComponent<StageMarker>();
		SelectMarker(selectedStageMarker);
	}

	public override void CloseWindow(IWUIWindow window)
	{
		base.CloseWindow (window);

		DeselectMarker ();
	}

	protected virtual void SelectMarker(StageMarker stageMarker)
	{
		if (selectedStageMarker != null)
		{
			selectedStageMarker.IsSelected = false;
			selectedStageMarker = null;
		}
		this.selectedStageMarker = stageMarker;
		this.selectedStageMarker.IsSelected = true;
	}

	protected virtual void DeselectMarker()
	{
		if (selectedStageMarker != null)
		{
			selectedStageMarker.IsSelected = false;
			selectedStageMarker = null;
		}
	}

	#endregion

	#region Actions and evetns

	public void StartStageButtonEvent()
	{
		var infoModel = Model as UIStageInfoPopupWindowModel;

		OrderItemType requaredItem = infoModel.CurrentOrder.OrderItemType;
		// A deliverable order closes this popup and starts a session with it; otherwise the order
		// alert window opens and is given the order.
		if (IWService<OrderService, OrderManager>.Instance.Manager.IsCanDeliver(requaredItem))
		{
			IWUIManager.Instance.CloseWindow(this.Window);
			IWService<GameControllerService, GameController>.Instance.Manager.StartSessionWithOrder (infoModel.CurrentOrder);
		}
		else
		{
			var orderAlertWindow = IWUIManager.Instance.ShowWindow (UIWindowType.OrderAlertWindow).WindowController as UIOrderAlertWindowController;
			orderAlertWindow.ShowOrderInfo (infoModel.CurrentOrder);
		}
	}

	public void WatchAdToRestore()
	{
		var infoModel = Model as UIStageInfoPopupWindowModel;

		// The reward id joins "restore.order" and the order Uid; for example, Uid 42 gives
		// "restore.order42".
		var rewardModel = new AdReward(){ RewardUid = string.Format("{0}{1}", "restore.order", infoModel.CurrentOrder.Uid) };
		var result = IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.ShowRewardedVideo (rewardModel, (IAdRewardAdapter _adReward) => 
			{
			});

		CloseCurrentWindow(0.2f);
	}
	#endregion
}
