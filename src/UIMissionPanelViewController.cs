/*
 * Shows one mission as a panel with a title, a progress label and bar, an icon and a reward, and
 * swaps the reward display for a claim button once the mission is complete. UpdateView fills the
 * panel from a Mission and hides it for null. ClaimReward adds the reward to the profile's coins,
 * reports the claim to the missions manager, statistics and analytics, and gets the next mission
 * from the manager. It then plays a tween that counts the reward down, slides the panel out,
 * refills it with the next mission and slides it back in.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using GameAnalyticsSDK;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class UIMissionPanelViewController : NSUIEntityItemViewController<Mission>
{
	[SerializeField]
	private TMP_Text missionTitleLabel;
	[SerializeField]
	private TMP_Text missionProgressLabel;
	[SerializeField]
	private TMP_Text rewardAmountLabel;
	[SerializeField]
	private TMP_Text rewardClaimAmountLabel;
	[SerializeField]
	private RectTransform claimRewardButtonAnchor;
	[SerializeField]
	private RectTransform rewardAmountAnchor;
	[SerializeField]
	private UISlicedProgressBar missionProgressBar;
	[SerializeField]
	private Image missionIcon;
	/// <summary>
	/// The cash panel that animates the new coin total; UpdateView takes the first active cash
	/// panel whenever any exist.
	/// </summary>
	private UICashPanelViewController cashPanelViewController;
	/// <summary>
	/// Set by ClaimReward and cleared only when UpdateView shows a complete mission, so repeated
	/// taps on one claim button pay once.
	/// </summary>
	private bool isClaimed;
	private int rewardAmount;

	/// <summary>
	/// Setting this also rewrites the claim label, so the ClaimReward tween that drives it to 0
	/// counts the label down.
	/// </summary>
	public int RewardAmount
	{
		get
		{
			return rewardAmount;
		}
		set
		{
			rewardAmount = value;
			rewardClaimAmountLabel.text = rewardAmount.ToString();
		}
	}

	public override void InitView (Mission entity)
	{
		base.InitView (entity);

		if (entity == null)
		{
			gameObject.SetActive (false);
		}
		else
		{
			gameObject.SetActive (true);
		}
	}

	public override void UpdateView (Mission mission)
	{
		base.UpdateView (mission);
		if (mission == null)
		{
			gameObject.SetActive (false);
			return;
		}
		else
		{
			gameObject.SetActive (true);
		}

		if (UICashPanelViewController.ActiveCashPanels.Count > 0)
		{
			cashPanelViewController = UICashPanelViewController.ActiveCashPanels[0];
		}

		missionTitleLabel.text = mission.GetDescription ();
		// The label clamps current points into 0..target, e.g. 7 points of 5 shows "5/5"; the bar
		// below receives the unclamped ratio.
		missionProgressLabel.text = string.Format ("{0}/{1}", Mathf.Clamp (mission.CurrentPoints, 0, mission.TargetPoints), mission.TargetPoints);
		float currentProgress = (float)mission.CurrentPoints / (float)mission.TargetPoints;
		missionProgressBar.SetProgress (currentProgress, 0.1f);
		missionIcon.sprite = IWService<IconService, IconManager>.Instance.Manager.GetSpriteById(mission.IconResourceID);
		rewardAmountLabel.text = mission.CurrentReward.Amount.ToString();
		RewardAmount = mission.CurrentReward.Amount;
		if (mission.IsComplete)
		{
			rewardAmountAnchor.gameObject.SetActive (false);
			claimRewardButtonAnchor.gameObject.SetActive (true);
			isClaimed = false;
		}
		else
		{
			rewardAmountAnchor.gameObject.SetActive (true);
			claimRewardButtonAnchor.gameObject.SetActive (false);
		}
	}

	public virtual void ClaimReward ()
	{
		if (isClaimed)
		{
			return;
		}
		else
		{
			isClaimed = true;
		}
		// Coins are read, increased by the reward and written back; EarnedAmount below is updated
		// the same way.
		ObscuredInt tempAmount = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentCashes[Currency.Coins].Amount;
		tempAmount += CurrentEntity.CurrentReward.Amount;
		IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentCashes[Currency.Coins].Amount = tempAmount;

		ObscuredInt tempAmountEarned = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentCashes[Currency.Coins].EarnedAmount;
		tempAmountEarned += CurrentEntity.CurrentReward.Amount;
		IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentCashes[Currency.Coins].EarnedAmount = tempAmountEarned;
		
		IWService<MissionsService, IMissionsManager>.Instance.Manager.ClaimMission (CurrentEntity);
		ProfileService.Current.Statistic.IncreseStat("missions.completed", 1);
		IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogResourceEvent(GAResourceFlowType.Source, Currency.Coins.ToString(), CurrentEntity.CurrentReward.Amount, "earned", "missionCompleted");
		IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent(string.Format("Game:MissionCompleted:{0}", CurrentEntity.Uid), (float)ProfileService.Current.Statistic.GetStat("missions.completed"));
		var parameters = new Dictionary<string, object>();
		parameters.Add("type", "Mission Reward");
		parameters.Add("resources_summary", CurrentEntity.CurrentMissionType.ToString());
		parameters.Add("soft_currency_change", CurrentEntity.CurrentReward.Amount);
		parameters.Add("context_of_offer", "Missions Screen");
		IWService<AnalyticsService, IAnalyticsManager>.Instance.Manager.LogEvent("economy_transactions", parameters);

		// The mission that takes over this slot; it is only shown later, from the animation
		// callback.
		Mission nextMission = IWService<MissionsService, IMissionsManager>.Instance.Manager.CompleteMission(CurrentEntity);

		// Kills tweens tagged with this gameObject so a running claim animation does not overlap
		// the new one.
		DOTween.Kill (gameObject, false);
		Sequence sequence = DOTween.Sequence ().AppendCallback (() => {
			cashPanelViewController.SetValue(IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentCashes[Currency.Coins].Amount, rewardClaimAmountLabel.transform, 2f, false);
		}).Append(DOTween.To(() => RewardAmount, x => RewardAmount = x, 0, 1f)).AppendCallback (() => {
		}).SetId<Sequence>(gameObject);

		// After the countdown ends, slides the first child 1536 units right over 0.5s.
		sequence.Append (CachedRectTransform.GetChild (0).DOLocalMoveX (1536f, 0.5f).SetEase (Ease.InBack));
		sequence.AppendInterval (0.5f);
		sequence.AppendCallback (() => {
			UpdateView (nextMission);
			// Parks the child on the left so the next slide runs from -1536 back to 0.
			CachedRectTransform.GetChild (0).localPosition = new Vector2 (-1536f, 0f);
			IWUIWindow window = CachedTransform.GetComponentInParent<IWUIWindow>();
			if (window != null)
			{
				// Lets the enclosing window refresh now that this panel shows a different mission.
				window.WindowController.UpdateWindow (window);
			}
		});
		sequence.Append (CachedRectTransform.GetChild (0).DOLocalMoveX (0f, 0.5f).SetEase (Ease.OutBack));
		sequence.AppendCallback (() => {
		});
	}
}
