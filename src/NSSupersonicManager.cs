/*
 * Runs Supersonic rewarded videos and interstitials. Init adds the agent and subscribes to its
 * events, so it must run before any other call. ShowRewardedVideo sets the target reward and the
 * completion callback. The agent's rewarded and closed events then apply the reward, raise
 * OnGetReward or OnCancelReward, and clear the callback.
 */
using System;
using UnityEngine;
using Supersonic;

public class NSSupersonicManager : MonoBehaviour
{
    /// <summary>
    /// Copied into CurrentInterstitialDelay after each interstitial the agent reports as shown;
    /// nothing here counts it down.
    /// </summary>
    public const int InterstitialDelay = 4;

    private SupersonicAgent agent;
    private IAdRewardAdapter adRewardAdapter;
    private Action<IAdRewardAdapter> onRewardComplete;
    /// <summary>
    /// Reset on each show and set by the rewarded event, so the closed event can tell a cancelled
    /// video from a finished one.
    /// </summary>
    private bool isRewarded;

    public Action<IAdRewardAdapter> OnStart { get; set; }
    public Action<IAdRewardAdapter> OnGetReward { get; set; }
    public Action<IAdRewardAdapter> OnCancelReward { get; set; }

    public bool LastVideoAvailabilityState { get; set; }
    public int RewardVideoDelay { get; set; }
    public int CurrentInterstitialDelay { get; set; }

    protected virtual void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    #region API

    public virtual void Init(string apiKey, string userId, IAdRewardAdapter adRewardAdapter)
    {
        this.adRewardAdapter = adRewardAdapter;

        agent = gameObject.AddComponent<SupersonicAgent>();
        agent.OnRewardedVideoAvailabilityChanged += OnVideoAvailabilityChangedHandler;
        agent.OnRewardedVideoRewarded += OnVideoRewardedHandler;
        agent.OnRewardedVideoClosed += OnVideoClosedHandler;
        agent.Init(apiKey, userId);
    }

    public virtual bool ShowRewardedVideo(AdReward reward, Action<IAdRewardAdapter> onComplete)
    {
        if (!agent.IsRewardedVideoAvailable())
        {
            Debug.Log("[Supersonic] no rewarded video for " + reward.RewardUid);
            // Returning before any state changes keeps the previous reward and callback, and
            // OnStart is not raised.
            return false;
        }

        adRewardAdapter.TargetReward = reward;
        onRewardComplete = onComplete;
        isRewarded = false;

        OnStart?.Invoke(adRewardAdapter);
        // This is the agent's own answer; the reward arrives later through OnVideoRewardedHandler.
        return agent.ShowRewardedVideo();
    }

    public virtual void LoadInterstitial()
    {
        agent.LoadInterstitial();
    }

    public virtual void ShowInterstitial()
    {
        if (agent.ShowInterstitial())
        {
            CurrentInterstitialDelay = InterstitialDelay;
        }
    }

    #endregion

    #region Handlers

    protected virtual void OnVideoAvailabilityChangedHandler(bool isAvailable)
    {
        LastVideoAvailabilityState = isAvailable;
    }

    protected virtual void OnVideoRewardedHandler()
    {
        isRewarded = true;
        // The reward is applied before OnGetReward and the caller's callback run, so both see it
        // already granted.
        adRewardAdapter.ApplyReward();

        OnGetReward?.Invoke(adRewardAdapter);
        onRewardComplete?.Invoke(adRewardAdapter);
    }

    protected virtual void OnVideoClosedHandler()
    {
        if (!isRewarded)
        {
            OnCancelReward?.Invoke(adRewardAdapter);
        }
        // Cleared on close, so a callback belongs to one show only.
        onRewardComplete = null;
    }

    #endregion
}
