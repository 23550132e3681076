// Stand-in for the Supersonic (ironSource) ad network SDK that NSSupersonicManager wraps. A plain
// stand-in: nothing is shown or paid. A rewarded video is available once initialized; showing one
// takes VideoSeconds of the engine's simulated (unscaled) time, then reports it watched and closed.
// An interstitial is shown and closed at once once loaded.
using System;
using System.Collections;
using UnityEngine;

namespace Supersonic
{
    public class SupersonicAgent : MonoBehaviour
    {
        public const float VideoSeconds = 3f;

        private bool isInitialized;
        private bool isVideoShowing;
        private bool isInterstitialReady;

        public event Action<bool> OnRewardedVideoAvailabilityChanged;
        public event Action OnRewardedVideoRewarded;
        public event Action OnRewardedVideoClosed;

        public void Init(string appKey, string userId)
        {
            isInitialized = true;
            Debug.Log("[Supersonic] init, app key " + appKey + ", user " + userId);
            RaiseAvailability();
        }

        public bool IsRewardedVideoAvailable()
        {
            return isInitialized && !isVideoShowing;
        }

        public bool ShowRewardedVideo()
        {
            if (!IsRewardedVideoAvailable())
            {
                return false;
            }
            isVideoShowing = true;
            Debug.Log("[Supersonic] rewarded video shown");
            RaiseAvailability();
            StartCoroutine(PlayVideo());
            return true;
        }

        public void LoadInterstitial()
        {
            isInterstitialReady = isInitialized;
            Debug.Log("[Supersonic] interstitial " + (isInterstitialReady ? "loaded" : "not loaded"));
        }

        public bool ShowInterstitial()
        {
            if (!isInterstitialReady)
            {
                Debug.Log("[Supersonic] interstitial not ready");
                return false;
            }
            isInterstitialReady = false;
            Debug.Log("[Supersonic] interstitial shown and closed");
            return true;
        }

        private IEnumerator PlayVideo()
        {
            float endTime = Time.unscaledTime + VideoSeconds;
            while (Time.unscaledTime < endTime)
            {
                yield return null;
            }
            isVideoShowing = false;
            Debug.Log("[Supersonic] rewarded video watched");
            OnRewardedVideoRewarded?.Invoke();
            OnRewardedVideoClosed?.Invoke();
            RaiseAvailability();
        }

        private void RaiseAvailability()
        {
            OnRewardedVideoAvailabilityChanged?.Invoke(IsRewardedVideoAvailable());
        }
    }
}
