/*
 * Fills the stage bubble with one order and animates the customer's thought bubble. Through the
 * handler bound in OnModelCreated, each ShowOrder call sets the complexity bar, the reward, the
 * street count, the experience and the item icon. The same call places a pooled customer under
 * customerAnchor and shows either the ready or the waiting panel. On show, the thought bubble
 * appears after 0.3 s with its "IsShow" flag set; on close the flag is cleared. Update syncs the
 * watch-ad button with ad availability every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class UIStageInfoPopupWindowView : UIBubblePopupWindowView
{
	#region Inspector variables

	[SerializeField]
	private UIDiscreteProgressBar orderComplexityBar;

	[SerializeField]
	private TMP_Text rewardAmountLabel;

	[SerializeField]
	private TMP_Text streetsAmountLabel;

	[SerializeField]
	private TMP_Text expAmountLabel;

	[SerializeField]
	private TMP_Text expMultiplierLabel;

	[SerializeField]
	private Image orderItemIcon;

	[SerializeField]
	private Image orderItemCustomerThinkIcon;

	[SerializeField]
	private Animator customerThinks;

	[SerializeField]
	private RectTransform customerAnchor;

	[SerializeField]
	private Transform orderReadyView;

	[SerializeField]
	private Transform orderWaitingView;

	[SerializeField]
	private Button watchADButton;

	[SerializeField]
	private Transform watchADHighlight;

	private CustomerController customerController;
	#endregion

	#region Private members

	#endregion

	#region Public members

	/// <summary>
	/// This is the Animator parameter id for "IsShow", hashed once rather than on every SetBool.
	/// </summary>
	private int showCustomerThinksHash = Animator.StringToHash("IsShow");
	#endregion

	#region Public members

	public override void UpdateView(IWWindowModel model)
	{
		base.UpdateView(model);

		var stageInfoModel = model as UIStageInfoPopupWindowModel;
	}
	public override void OnModelCreated(IWWindowModel model)
	{
		base.OnModelCreated (model);

		var infoModel = model as UIStageInfoPopupWindowModel;
		infoModel.OnShowOrderEvent += OnShowOrderEventHandler;
	}

	private void OnShowOrderEventHandler(Order order)
	{
		orderComplexityBar.SetProgress (order.Complexity);
		rewardAmountLabel.text = order.Reward.Amount.ToString ();
		streetsAmountLabel.text = order.TargetStreetsAmount.ToString ();
		// Experience is shown without the multiplier: target divided by current multiplier,
		// truncated by the int cast. Target 150 at x2 shows 75 with label "x2"; target 100 at x3
		// shows 33; at x1 the multiplier label is empty.
		int baseExp = (int)((float)order.GetTargetExp() / (float)IWService<AbilityService, AbilityManager>.Instance.Manager.GetCurrentExpMultiplier());
		expAmountLabel.text = baseExp.ToString ();

		if(IWService<AbilityService, AbilityManager>.Instance.Manager.GetCurrentExpMultiplier() > 1)
		{
			expMultiplierLabel.text= string.Format ("x{0}", IWService<AbilityService, AbilityManager>.Instance.Manager.GetCurrentExpMultiplier());
		}
		else
		{
			expMultiplierLabel.text= string.Empty;
		}
		orderItemIcon.sprite = IWService<IconService, IconManager>.Instance.Manager.GetSpriteById("icon.order/item/" + order.OrderItemType.ToString());
		orderItemCustomerThinkIcon.sprite = orderItemIcon.sprite;

		// The previous customer goes back to the pool before a new one is taken for the active
		// customer's Uid, so repeated orders leave a single customer under the anchor.
		if(customerController != null)
		{
			IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(customerController);
		}
		customerController = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<CustomerController>(order.GetActiveCustomer().Uid);
		customerController.Init(order.GetActiveCustomer());
		// After reparenting, the local transform is reset so the customer sits at the anchor's
		// origin at unit scale with no rotation.
		customerController.CachedTransform.SetParent (customerAnchor);
		customerController.CachedTransform.localPosition = Vector3.zero;
		customerController.CachedTransform.localScale = Vector3.one;
		customerController.CachedTransform.localRotation = Quaternion.identity;
		customerController.ToState (CustomerBlackboard.OnNormal);

		if(order.IsReady())
		{
			orderReadyView.gameObject.SetActive (true);
			orderWaitingView.gameObject.SetActive (false);
		}
		else
		{
			orderReadyView.gameObject.SetActive (false);
			orderWaitingView.gameObject.SetActive (true);
		}
	}

	public override void OnViewShow ()
	{
		base.OnViewShow ();

		customerThinks.gameObject.SetActive (false);

		// These tweens use customerThinks as their id, separate from the base's gameObject id, so
		// the base scale tweens and this delayed reveal never kill each other.
		DOTween.Kill (customerThinks, false);
		Sequence showSequence = DOTween.Sequence();
		showSequence.AppendInterval (0.3f);
		showSequence.AppendCallback (() => 
			{
				customerThinks.gameObject.SetActive (true);
				customerThinks.SetBool(showCustomerThinksHash, true);
			});
		showSequence.SetId(customerThinks);
	}

	public override void OnViewClose ()
	{
		base.OnViewClose ();

		customerThinks.SetBool(showCustomerThinksHash, false);
		// Killing on close stops a pending 0.3 s callback from reactivating the bubble after the
		// window has closed.
		DOTween.Kill (customerThinks, false);
	}

	public virtual void Update()
	{
		UpdateAdVideoButton ();
	}

	public virtual void UpdateAdVideoButton()
	{
		// With no ad service instance the button keeps whatever state it had.
		if (IWService<NSSupersonicService, NSSupersonicManager>.Instance == null)
		{
			return;
		}

		if (IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.LastVideoAvailabilityState)
		{
			watchADButton.interactable = true;
			watchADHighlight.gameObject.SetActive (true);
		}
		else
		{
			watchADButton.interactable = false;
			watchADHighlight.gameObject.SetActive (false);
		}
	}

	#endregion
}
