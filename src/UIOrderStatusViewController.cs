/*
 * Drives the order result screen for one Order. InitView hides every reward row, reads the reward,
 * tips and experience amounts plus the pepper count, and picks the title; UpdateView reruns that
 * reset, slides the top panel in, places a pooled customer model and plays either the delivered or
 * the failed animation. On the delivered path the rows pop in one after another, and the claim
 * button credits the profile, then counts each row down to zero while the cash panel and level bar
 * animate. All tweens share the GameObject as their id, so DOTween.Kill(gameObject) stops the
 * previous sequence before a new one starts.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using GameAnalyticsSDK;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIOrderStatusViewController : NSUIEntityItemViewController<Order>
{
	/// <summary>
	/// Called when the failed animation ends, when the claim sequence ends without a level-up, or
	/// when the level-up window reports back after a level-up.
	/// </summary>
	public Action OnComplete { get; set; }

	[SerializeField]
	private TMP_Text orderTitle;

	/// <summary>
	/// Looked up from the linker's children in InitView and null before that; the claim handler
	/// relies on InitView having run.
	/// </summary>
	private UICashPanelViewController cashPanelViewController;

	[SerializeField]
	private IWUISubWindowLinker cashPanelViewControllerLinker;

	private UIUserLevelBarViewController userLevelBarViewController;

	[SerializeField]
	private IWUISubWindowLinker userLevelBarViewControllerLinker;

	[SerializeField]
	private RectTransform topPanelAnchor;

	[SerializeField]
	private TMP_Text rewardLabel;

	[SerializeField]
	private Image rewardIcon;

	[SerializeField]
	private TMP_Text tipsLabel;

	[SerializeField]
	private Image tipsIcon;

	[SerializeField]
	private TMP_Text expLabel;

	[SerializeField]
	private Image expIcon;

	[SerializeField]
	private TMP_Text itemsLabel;

	[SerializeField]
	private Image itemsIcon;

	[SerializeField]
	private CanvasGroup viewPanel;

	[SerializeField]
	private CanvasGroup rewardPanel;

	[SerializeField]
	private CanvasGroup tipsPanel;

	[SerializeField]
	private CanvasGroup expPanel;

	[SerializeField]
	private CanvasGroup itemsPanel;

	[SerializeField]
	private CanvasGroup claimPanel;

	[SerializeField]
	private RectTransform rewardOffsetPanel;

	[SerializeField]
	private TMP_Text rewardOffsetLabel;

	[SerializeField]
	private RectTransform rewardMessage;

	[SerializeField]
	private Transform rewardMessageParticles;

	[SerializeField]
	private CanvasGroup customerAnchor;

	[SerializeField]
	private RectTransform customerViewAnchor;

	[SerializeField]
	private CanvasGroup shineAnchor;

	[SerializeField]
	private CanvasGroup confetiAnchor;

	[SerializeField]
	private UIRewardItemsCircleViewController rewardItemsCircleViewController;

	/// <summary>
	/// Pooled customer shown in customerViewAnchor; UpdateView hands the previous one back to the
	/// pool before it creates the next.
	/// </summary>
	private CustomerController customerController;

	/// <summary>
	/// The four amounts below back the labels, and the claim sequence counts each of them down to
	/// zero.
	/// </summary>
	private int rewardAmount;

	private int tipsAmount;

	private int expAmount;

	private int itemsAmount;

	/// <summary>
	/// Reward snapshots written by ApplyOrderResult and used afterwards as the cash panel's target
	/// values.
	/// </summary>
	private int coinsReward;

	private int tipsReward;

	private int expReward;

	/// <summary>
	/// Coins before the reward was added; the cash panel is reset to this value so that it can
	/// animate upward.
	/// </summary>
	private int startUserCoins;

	private int startUserExp;

	private bool isLevelUp;

	/// <summary>
	/// Each setter also writes its label, which lets DOTween.To drive the on-screen number through
	/// these properties.
	/// </summary>
	public int ItemsAmount
	{
		get
		{
			return itemsAmount;
		}
		set
		{
			itemsAmount = value;
			itemsLabel.text = itemsAmount.ToString();
		}
	}

	public int RewardAmount
	{
		get
		{
			return rewardAmount;
		}
		set
		{
			rewardAmount = value;
			rewardLabel.text = rewardAmount.ToString();
		}
	}

	public int TipsAmount
	{
		get
		{
			return tipsAmount;
		}
		set
		{
			tipsAmount = value;
			tipsLabel.text = tipsAmount.ToString();
		}
	}

	public int ExpAmount
	{
		get
		{
			return expAmount;
		}
		set
		{
			expAmount = value;
			expLabel.text = expAmount.ToString();
		}
	}

	public override void InitView(Order entity)
	{
		base.InitView(entity);
		cashPanelViewController = cashPanelViewControllerLinker.GetComponentInChildren<UICashPanelViewController>();
		// Parks the top panel 2048 units above its place; UpdateView tweens it back to (0, 0) over
		// 0.5 s.
		topPanelAnchor.anchoredPosition = new Vector2(0f, 2048f);
		userLevelBarViewController = userLevelBarViewControllerLinker.GetComponentInChildren<UIUserLevelBarViewController>();
		viewPanel.alpha = 1f;
		rewardPanel.gameObject.SetActive(false);
		rewardPanel.alpha = 0f;
		// Written to the field, not to the property, so the label stays as it was; UpdateView
		// writes it. If the adjusted reward differs from the order's base reward, the base amount
		// also appears in the offset panel, e.g. base 100 and result 80 shows 100 there.
		rewardAmount = IWService<OrderService, OrderManager>.Instance.Manager.GetResultRewardAmount(entity);
		if (rewardAmount != entity.Reward.Amount)
		{
			rewardOffsetPanel.gameObject.SetActive(true);
			rewardOffsetLabel.text = entity.Reward.Amount.ToString();
		}
		else
		{
			rewardOffsetPanel.gameObject.SetActive(false);
		}
		tipsPanel.gameObject.SetActive(false);
		tipsPanel.alpha = 0f;
		tipsAmount = entity.GetTargetTips();
		expPanel.gameObject.SetActive(false);
		expPanel.alpha = 0f;
		expAmount = entity.GetTargetExp();
		itemsPanel.gameObject.SetActive(false);
		itemsPanel.alpha = 0f;
		// Only peppers are counted; a missing key gives 0, and the property setter refreshes the
		// label.
		if (IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CollectedItems.ContainsKey(ConsumableItemType.Pepper))
		{
			ItemsAmount = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CollectedItems[ConsumableItemType.Pepper];
		}
		else
		{
			ItemsAmount = 0;
		}
		claimPanel.gameObject.SetActive(false);
		claimPanel.alpha = 0f;
		// The claim handler makes the panel non-interactive, so every reset has to enable it
		// again.
		claimPanel.interactable = true;
		rewardMessage.gameObject.SetActive(false);
		rewardMessageParticles.gameObject.SetActive(false);
		customerAnchor.gameObject.SetActive(false);
		shineAnchor.gameObject.SetActive(false);
		confetiAnchor.gameObject.SetActive(false);
		rewardItemsCircleViewController.gameObject.SetActive(false);
		if (entity.IsDelivered)
		{
			orderTitle.text = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("label.pizza.delivered", "no text");
		}
		else
		{
			orderTitle.text = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.order.uncompleted", "no text");
		}
	}

	public override void UpdateView(Order entity)
	{
		base.UpdateView(entity);
		// Rerunning the full reset lets a repeated UpdateView start from the hidden state.
		InitView(entity);
		rewardLabel.text = IWService<OrderService, OrderManager>.Instance.Manager.GetResultRewardAmount(entity).ToString();
		tipsLabel.text = entity.GetTargetTips().ToString();
		expLabel.text = entity.GetTargetExp().ToString();
		topPanelAnchor.DOAnchorPos(new Vector2(0f, 0f), 0.5f).SetEase(Ease.OutCubic);
		if (IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CollectedItems.ContainsKey(ConsumableItemType.Pepper))
		{
			ItemsAmount = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CollectedItems[ConsumableItemType.Pepper];
		}
		else
		{
			ItemsAmount = 0;
		}
		if (customerController != null)
		{
			IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(customerController);
		}
		// The customer is created from the pool by the active customer's Uid and then reset under
		// the anchor with identity position, scale and rotation.
		customerController = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<CustomerController>(entity.GetActiveCustomer().Uid, true);
		customerController.Init(entity.GetActiveCustomer());
		customerController.CachedTransform.SetParent(customerViewAnchor);
		customerController.CachedTransform.localPosition = Vector3.zero;
		customerController.CachedTransform.localScale = Vector3.one;
		customerController.CachedTransform.localRotation = Quaternion.identity;
		if (entity.IsDelivered)
		{
			orderTitle.text = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("label.pizza.delivered", "no text");
			ShowOrderComplete();
			IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Screens:Order:Delivered");
		}
		else
		{
			orderTitle.text = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.order.uncompleted", "no text");
			ShowOrderUnComplete();
			IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Screens:Order:Failed");
		}
	}

	protected virtual void ShowOrderUnComplete()
	{
		// Timeline: the customer appears after 0.4 s, and 1 s later turns sad and OnComplete
		// fires.
		DOTween.Kill(base.gameObject);
		DOTween.Sequence().AppendInterval(0.4f).AppendCallback(delegate
		{
			customerAnchor.gameObject.SetActive(true);
		})
			.AppendInterval(1f)
			.AppendCallback(delegate
			{
				customerController.ToState(CustomerBlackboard.OnSad);
				if (OnComplete != null)
				{
					OnComplete();
				}
			})
			.SetId(base.gameObject);
		rewardMessage.gameObject.SetActive(true);
	}

	protected virtual void ShowOrderComplete()
	{
		float elementDelay = 0.3f;
		float elementAnimationTime = 0.3f;
		LayoutElement rewardLayout = rewardPanel.GetComponent<LayoutElement>();
		rewardLayout.preferredHeight = 120f;
		LayoutElement tipsLayout = tipsPanel.GetComponent<LayoutElement>();
		tipsLayout.preferredHeight = 120f;
		LayoutElement expLayout = expPanel.GetComponent<LayoutElement>();
		expLayout.preferredHeight = 120f;
		// The items row gets its height and pop-in only when at least one pepper was collected;
		// otherwise InitView leaves it inactive.
		if (ItemsAmount > 0)
		{
			LayoutElement itemsLayout = itemsPanel.GetComponent<LayoutElement>();
			itemsLayout.preferredHeight = 120f;
		}
		LayoutElement claimLayout = claimPanel.GetComponent<LayoutElement>();
		claimLayout.preferredHeight = 200f;
		DOTween.Kill(base.gameObject);
		// Rows are inserted at absolute times 0.3, 0.6, 0.9, 1.2 and 1.5 s, so they overlap the
		// appended steps: the customer, shine and confetti at 0.7 s, and the smile and item circle
		// at 1.0 s. The claim row keeps its 1.5 s slot even when the items row is skipped.
		Sequence sequence = DOTween.Sequence().AppendInterval(0.7f).AppendCallback(delegate
		{
			customerAnchor.gameObject.SetActive(true);
			shineAnchor.gameObject.SetActive(true);
		confetiAnchor.gameObject.SetActive(true);
	}).AppendInterval(0.3f)
			.AppendCallback(delegate
			{
				customerController.ToState(CustomerBlackboard.OnSmile);
				rewardItemsCircleViewController.gameObject.SetActive(true);
				rewardItemsCircleViewController.UpdateView(CurrentEntity.OrderItemType);
			})
			.SetId(base.gameObject);
		AddElementToSequence(rewardPanel, sequence, elementAnimationTime, elementDelay * 1f);
		AddElementToSequence(tipsPanel, sequence, elementAnimationTime, elementDelay * 2f);
		AddElementToSequence(expPanel, sequence, elementAnimationTime, elementDelay * 3f);
		if (ItemsAmount > 0)
		{
			AddElementToSequence(itemsPanel, sequence, elementAnimationTime, elementDelay * 4f);
		}
		AddElementToSequence(claimPanel, sequence, elementAnimationTime, elementDelay * 5f);
		rewardMessage.gameObject.SetActive(true);
		rewardMessageParticles.gameObject.SetActive(true);
		IWService<NSAudioService, IWAudioManager>.Instance.Manager.PlaySound("sound.order.delivered");
	}

	/// <summary>
	/// At time offset it activates the panel at scale 3 and alpha 0, then from one frame later
	/// scales to 1 with OutBack and fades in over a fifth of the time, 0.06 s for 0.3 s.
	/// </summary>
	private void AddElementToSequence(CanvasGroup elementPanel, Sequence sequence, float elementAnimationTime, float offset)
	{
		sequence.InsertCallback(offset, delegate
		{
			elementPanel.gameObject.SetActive(true);
			elementPanel.transform.localScale = new Vector2(3f, 3f);
			elementPanel.alpha = 0f;
		}).Insert(offset + Time.deltaTime, elementPanel.transform.DOScale(Vector2.one, elementAnimationTime).SetEase(Ease.OutBack)).Insert(offset + Time.deltaTime, elementPanel.DOFade(1f, elementAnimationTime * 0.2f));
	}

	/// <summary>
	/// Stores the starting coins and experience before anything changes, then adds both the coin
	/// reward and the tips to the Coins entry, to Amount and to EarnedAmount. It adds the
	/// experience, logs the result to analytics and uploads the profile.
	/// </summary>
	private void ApplyOrderResult()
	{
		startUserCoins = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentCashes[Currency.Coins].Amount;
		startUserExp = ProfileService.Current.CurrentPlayerLevel.CurrentExp;
		coinsReward = IWService<OrderService, OrderManager>.Instance.Manager.GetResultRewardAmount(CurrentEntity);
		tipsReward = CurrentEntity.GetTargetTips();
		expReward = CurrentEntity.GetTargetExp();
		Cash rewardCash = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentCashes[Currency.Coins];
		rewardCash.Amount += coinsReward;
		Cash rewardEarnedCash = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentCashes[Currency.Coins];
		rewardEarnedCash.EarnedAmount += coinsReward;
		Cash tipsCash = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentCashes[Currency.Coins];
		tipsCash.Amount += tipsReward;
		Cash tipsEarnedCash = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentCashes[Currency.Coins];
		tipsEarnedCash.EarnedAmount += tipsReward;
		// The result is kept in isLevelUp, which later decides who calls OnComplete and whether
		// the level-up window opens.
		isLevelUp = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentPlayerLevel.AddExp(expReward, false);
		if (isLevelUp)
		{
			Region regionReadyAtLevel = IWService<RegionService, RegionManager>.Instance.Manager.GetRegionReadyAtLevel(ProfileService.Current.CurrentPlayerLevel.CurrentLevel);
			if (regionReadyAtLevel != null)
			{
				IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent($"Area:{regionReadyAtLevel.RegionLevel}:Available");
			}
		}
		IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogResourceEvent(GAResourceFlowType.Source, Currency.Coins.ToString(), coinsReward, "earned", "orderDelivered_coins");
		IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogResourceEvent(GAResourceFlowType.Source, Currency.Coins.ToString(), tipsReward, "earned", "orderDelivered_tipsCoins");
		IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogResourceEvent(GAResourceFlowType.Source, "experience", expReward, "earned", "orderDelivered_experience");
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add("type", "Order Reward");
		eventData.Add("resources_summary", "order: " + CurrentEntity.Uid);
		// Reports coin reward plus tips plus the session's own coins, e.g. 80 + 20 + 15 = 115.
		eventData.Add("soft_currency_change", coinsReward + tipsReward + IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.Coins);
		eventData.Add("context_of_offer", "Order Result Screen");
		IWService<AnalyticsService, IAnalyticsManager>.Instance.Manager.LogEvent("economy_transactions", eventData);
		IWService<ProfileService, IProfileManager>.Instance.Manager.UploadCurrentProfile();
	}

	/// <summary>
	/// The result is applied first so that the snapshots exist; the panel is then hidden and made
	/// non-interactive so that no second claim can follow. Each row then counts down over 1 s,
	/// fades over 0.2 s and collapses its height over 0.5 s, while the cash panel rises in steps:
	/// with 500 coins, reward 80 and tips 20 it moves to 580, then to 600.
	/// </summary>
	public virtual void OnClaimRewardButtonEvent()
	{
		ApplyOrderResult();
		cashPanelViewController.ItemAmount = startUserCoins;
		claimPanel.interactable = false;
		claimPanel.alpha = 0f;
		DOTween.Kill(base.gameObject);
		DOTween.Sequence().AppendCallback(delegate
		{
			// The collapse tweens are started inside callbacks, so the sequence does not wait for
			// them to finish.
			cashPanelViewController.SetValue(startUserCoins + coinsReward, rewardIcon.transform, 2f, false);
			LayoutElement claimLayout = claimPanel.GetComponent<LayoutElement>();
			claimLayout.DOPreferredSize(new Vector2(claimLayout.preferredWidth, 0f), 0.5f).SetEase(Ease.OutCubic).SetId(base.gameObject)
				.OnComplete(delegate
				{
				});
		}).Append(DOTween.To(() => RewardAmount, delegate(int x)
		{
			RewardAmount = x;
		}, 0, 1f)).Append(rewardPanel.DOFade(0f, 0.2f))
			.AppendCallback(delegate
			{
				LayoutElement rewardLayout = rewardPanel.GetComponent<LayoutElement>();
				rewardLayout.DOPreferredSize(new Vector2(rewardLayout.preferredWidth, 0f), 0.5f).SetEase(Ease.OutCubic).SetId(base.gameObject)
					.OnComplete(delegate
					{
					});
			})
			.AppendCallback(delegate
			{
				cashPanelViewController.SetValue(startUserCoins + coinsReward + tipsReward, tipsIcon.transform, 2f, false);
			})
			.Append(DOTween.To(() => TipsAmount, delegate(int x)
			{
				TipsAmount = x;
			}, 0, 1f))
			.Append(tipsPanel.DOFade(0f, 0.2f))
			.AppendCallback(delegate
			{
				LayoutElement tipsLayout = tipsPanel.GetComponent<LayoutElement>();
				tipsLayout.DOPreferredSize(new Vector2(tipsLayout.preferredWidth, 0f), 0.5f).SetEase(Ease.OutCubic).SetId(base.gameObject)
					.OnComplete(delegate
					{
					});
			})
			.AppendCallback(delegate
			{
				// The bar gets the profile's experience after AddExp. On a level-up a separate
				// sequence without an id, which DOTween.Kill(gameObject) does not reach, waits 1.5
				// s, fades the view and opens LevelUpWindow; when the window reports back, the
				// view fades in and OnComplete fires.
				userLevelBarViewController.SetValue(IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentPlayerLevel.CurrentExp, expIcon.transform, isLevelUp, false);
				if (isLevelUp)
				{
					DOTween.Sequence().AppendInterval(1.5f).AppendCallback(delegate
					{
						viewPanel.DOFade(0f, 0.5f);
						UILevelUpWindowController levelUpWindowController = IWUIManager.Instance.ShowWindow("LevelUpWindow").WindowController as UILevelUpWindowController;
						levelUpWindowController.ShowLevelUp(delegate
						{
							viewPanel.DOFade(1f, 0.3f);
							if (OnComplete != null)
							{
								OnComplete();
							}
						});
					});
				}
			})
			.Append(DOTween.To(() => ExpAmount, delegate(int x)
			{
				ExpAmount = x;
			}, 0, 1f))
			.Append(expPanel.DOFade(0f, 0.2f))
			.AppendCallback(delegate
			{
				LayoutElement expLayout = expPanel.GetComponent<LayoutElement>();
				expLayout.DOPreferredSize(new Vector2(expLayout.preferredWidth, 0f), 0.5f).SetEase(Ease.OutCubic).SetId(base.gameObject)
					.OnComplete(delegate
					{
					});
			})
			.Append(itemsPanel.DOFade(0f, 0.2f))
			.AppendCallback(delegate
			{
				LayoutElement itemsLayout = itemsPanel.GetComponent<LayoutElement>();
				itemsLayout.DOPreferredSize(new Vector2(itemsLayout.preferredWidth, 0f), 0.5f).SetEase(Ease.OutCubic).SetId(base.gameObject)
					.OnComplete(delegate
					{
					});
			})
			.AppendCallback(delegate
			{
				// After a level-up, OnComplete comes from the level-up window callback instead.
				if (!isLevelUp && OnComplete != null)
				{
					OnComplete();
				}
			})
			.SetId(base.gameObject);
	}
}
