/*
 * Keeps the local profile in step with a backend. A successful Facebook user-info load leads to
 * backend authentication, authentication leads to a data fetch, and the fetch result sets the
 * conflict and first-sync flags on the backend manager. DI responses that adjust the coin balance
 * are applied only while the main panel window is on top; Update retries the pending one every two
 * seconds through the shared activeDI field. Frame-time counters limit pause uploads to at least
 * 20 seconds apart and resume fetches to at least 10 seconds apart.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using System;
using UnityEngine;

public class RRBackendListener : MonoBehaviour
{
    /// <summary>
    /// Last DI response that has not yet passed the window check. Apply clears it once it proceeds,
    /// and Update offers it to Apply again every two seconds until then.
    /// </summary>
    private NSBackendDIResponse activeDI;

    /// <summary>
    /// Seconds of frame time since start or since the last pause upload, capped near 30 by Update.
    /// A pause uploads only once this reaches 20.
    /// </summary>
    private float setDataDelay;

    /// <summary>
    /// Seconds of frame time since start or since the last resume fetch, capped near 30. A resume
    /// fetches only once this reaches 10.
    /// </summary>
    private float getDataDelay;

    /// <summary>
    /// Counts up to 2 seconds, then triggers an Apply retry and starts again from zero.
    /// </summary>
    private float diApplyCheckDelay;

    // Use this for initialization
    protected virtual void Start()
    {
        // The listener and its counters survive scene loads. Because the counters start at zero,
        // there is no pause upload in the first 20 seconds and no resume fetch in the first 10.
        DontDestroyOnLoad(gameObject);
        setDataDelay = 0f;
        getDataDelay = 0f;
        diApplyCheckDelay = 0f;
    }

    protected virtual void OnEnable()
    {
        // Each subscription here has a matching removal in OnDisable. Without it, the managers
        // would keep calling this object after it is disabled or destroyed.
        IWService<NSBackendService, NSBackendManager>.Instance.Manager.OnUserAuthenticated += OnUserAuthenticatedHandler;
        IWService<NSBackendService, NSBackendManager>.Instance.Manager.OnDataRecieved += OnDataRecievedHandler;
        IWService<NSBackendService, NSBackendManager>.Instance.Manager.OnDataSent += OnDataSentEventHandler;
        IWService<NSBackendService, NSBackendManager>.Instance.Manager.OnDIRecieved += OnDIRecievedHandler;

        IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.OnLoginedEvent += OnLoginedEventHandler;
        IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.OnUserInfoLoadedEvent += OnUserInfoLoadedEventHandler;
    }

    protected virtual void OnDisable()
    {
        IWService<NSBackendService, NSBackendManager>.Instance.Manager.OnUserAuthenticated -= OnUserAuthenticatedHandler;
        IWService<NSBackendService, NSBackendManager>.Instance.Manager.OnDataRecieved -= OnDataRecievedHandler;
        IWService<NSBackendService, NSBackendManager>.Instance.Manager.OnDataSent -= OnDataSentEventHandler;
        IWService<NSBackendService, NSBackendManager>.Instance.Manager.OnDIRecieved -= OnDIRecievedHandler;

        IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.OnLoginedEvent -= OnLoginedEventHandler;
        IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.OnUserInfoLoadedEvent -= OnUserInfoLoadedEventHandler;
    }

    protected virtual void OnDIRecievedHandler(NSBackendDIResponse diResponse)
    {
        // The response is stored before Apply runs, so Update can retry it if Apply returns early
        // because another window is on top.
        activeDI = diResponse;
        Apply(diResponse);
    }

    protected virtual void Apply(NSBackendDIResponse diResponse)
    {
        // A null response means nothing is pending, which is the usual case when Update passes
        // activeDI.
        if (diResponse == null)
        {
            return;
        }

        // Application waits until the main panel is on top. The null-conditional makes an empty
        // window stack count as a different window, so that case waits too.
        if (IWUIManager.Instance.GetTopWindow()?.WindowName != "MainPanelWindow")
        {
            return;
        }
        // Clearing the field before the popup opens stops the two-second retry from opening a
        // second popup while this one is showing.
        activeDI = null;

        // Only the first item is examined, and only a "coins" field is acted on. Any other field
        // is dropped, because activeDI is already cleared.
        if (diResponse.Value.Count > 0)
        {
            NSBackendDIItem diItem = diResponse.Value[0];
            switch (diItem.Field)
            {
                case "coins":
                    UIInfoPopupWindowController downloadController = (IWUIManager.Instance.ShowWindow("InfoPopupWindow").WindowController as UIInfoPopupWindowController);
                    // The popup takes two callbacks, and both run the same consume-and-apply
                    // sequence, so the adjustment happens whichever one fires.
                    downloadController.ShowPopupWithButton(diResponse.Message, "Support Message", IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.ok", "no text"), delegate
                    {
                        // The spinner covers the UI for up to 10 seconds while the server consumes
                        // the DI by its id. Coins change only when the server reports success.
                        UISpinnerWindowController.ShowSpinner(10f);
                        IWService<NSBackendService, NSBackendManager>.Instance.Manager.ConsumeDivineIntervention(IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.FbUserId, diResponse.Id, delegate (bool state)
                        {
                            if (state)
                            {
                                // "+" adds, "-" subtracts and "=" sets the coin amount. For
                                // example, a balance of 500 with "-" and value "120" becomes 380.
                                // Any other operation leaves the balance unchanged, but the
                                // profile is still uploaded.
                                switch (diItem.Operation)
                                {
                                    case "+":
                                        ProfileService.Current.CurrentCashes[Currency.Coins].Amount += Convert.ToInt32(diItem.Value);
                                        break;

                                    case "-":
                                        ProfileService.Current.CurrentCashes[Currency.Coins].Amount -= Convert.ToInt32(diItem.Value);
                                        break;

                                    case "=":
                                        ProfileService.Current.CurrentCashes[Currency.Coins].Amount = Convert.ToInt32(diItem.Value);
                                        break;
                                };

                                // Uploads the adjusted profile so the server copy carries the new
                                // balance.
                                IWService<ProfileService, IProfileManager>.Instance.Manager.UploadCurrentProfile();

                                // Only the first active cash panel is animated to the new balance,
                                // over 2 seconds.
                                if (UICashPanelViewController.ActiveCashPanels != null && UICashPanelViewController.ActiveCashPanels.Count > 0)
                                {
                                    UICashPanelViewController.ActiveCashPanels[0].SetValue((int)ProfileService.Current.CurrentCashes[Currency.Coins].Amount, null, 2f, false);
                                }
                            }

                            // The spinner is hidden whether or not the consume succeeded.
                            UISpinnerWindowController.HideSpinner();

                            // A new DI request follows, and its callback ignores the response.
                            IWService<NSBackendService, NSBackendManager>.Instance.Manager.GetDivineIntervention(IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.FbUserId, delegate (NSBackendDIResponse response)
                            {

                            });
                        });
                    }, delegate
                    {
                        // This repeats the sequence of the first callback, so any change to one
                        // must be made to the other as well.
                        UISpinnerWindowController.ShowSpinner(10f);
                        IWService<NSBackendService, NSBackendManager>.Instance.Manager.ConsumeDivineIntervention(IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.FbUserId, diResponse.Id, delegate (bool state)
                        {
                            if (state)
                            {
                                switch (diItem.Operation)
                                {
                                    case "+":
                                        ProfileService.Current.CurrentCashes[Currency.Coins].Amount += Convert.ToInt32(diItem.Value);
                                        break;

                                    case "-":
                                        ProfileService.Current.CurrentCashes[Currency.Coins].Amount -= Convert.ToInt32(diItem.Value);
                                        break;

                                    case "=":
                                        ProfileService.Current.CurrentCashes[Currency.Coins].Amount = Convert.ToInt32(diItem.Value);
                                        break;
                                };

                                IWService<ProfileService, IProfileManager>.Instance.Manager.UploadCurrentProfile();

                                if (UICashPanelViewController.ActiveCashPanels != null && UICashPanelViewController.ActiveCashPanels.Count > 0)
                                {
                                    UICashPanelViewController.ActiveCashPanels[0].SetValue((int)ProfileService.Current.CurrentCashes[Currency.Coins].Amount, null, 2f, false);
                                }
                            }

                            UISpinnerWindowController.HideSpinner();

                            IWService<NSBackendService, NSBackendManager>.Instance.Manager.GetDivineIntervention(IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.FbUserId, delegate (NSBackendDIResponse response)
                            {

                            });
                        });
                    });
                    break;
            }
        }
    }

    protected virtual void OnDataSentEventHandler(string syncDate)
    {
    }

    protected virtual void OnDataRecievedHandler(NSBackendDataResponse dataResponse)
    {
        if (dataResponse.Error == null)
        {
            if (dataResponse != null)
            {
                // A null wrapped message means the server sent no conflicting data, so the
                // conflict is marked resolved and DIs are requested. Otherwise the received data
                // is stored in LastDataRecived and the conflict flag is set to false.
                if (dataResponse.Result.Message.WrappedValue == null)
                {
                    Debug.Log("No conflict");
                    IWService<NSBackendService, NSBackendManager>.Instance.Manager.IsConflictResolved = true;
                    IWService<NSBackendService, NSBackendManager>.Instance.Manager.GetDivineIntervention(IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.FbUserId, delegate (NSBackendDIResponse response)
                    {

                    });
                }
                else
                {
                    Debug.Log("Conflict: ");
                    IWService<NSBackendService, NSBackendManager>.Instance.Manager.IsConflictResolved = false;
                    IWService<NSBackendService, NSBackendManager>.Instance.Manager.LastDataRecived = dataResponse.Result.Message.WrappedValue;
                }

                // Set after either outcome but not on error. OnApplicationPause clears it before
                // each resume fetch.
                IWService<NSBackendService, NSBackendManager>.Instance.Manager.IsFirstSyncProcessed = true;
            }
        }
        else
        {
            Debug.Log("error getting data: " + dataResponse.Error.Message);
        }
    }

    protected virtual void OnUserInfoLoadedEventHandler(NSFBUser user, NSFBResult result)
    {
        // Only a successful user-info load acts. It authenticates if the backend is not yet
        // authenticated, and otherwise fetches data directly; the else-if tests the opposite
        // condition, so exactly one branch runs. Both callbacks ignore their responses.
        if (result.Status == NSFBResultStatus.Success)
        {
            if (!IWService<NSBackendService, NSBackendManager>.Instance.Manager.IsAuthenticated)
            {
                IWService<NSBackendService, NSBackendManager>.Instance.Manager.Authenticate(IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.CurrentUserId, IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.CachedUserInfo.Name, IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.CurrentSocialToken, IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.CachedUserInfo.Email, delegate (NSBackendAuthResponse response)
                {

                });
            }
            else if (IWService<NSBackendService, NSBackendManager>.Instance.Manager.IsAuthenticated)
            {
                IWService<NSBackendService, NSBackendManager>.Instance.Manager.GetDataAsync(IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.FbUserId, delegate (NSBackendDataResponse response)
                {

                });
            }
        }
    }

    protected virtual void OnUserAuthenticatedHandler(NSBackendAuthResponse response)
    {
        if (response.Error == null)
        {
            // Stores the server access token and copies the Facebook user id into local settings.
            // Every later backend call in this class uses that stored FbUserId as its key.
            IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.ServerAccessToken = response.Result.Message.AccessToken;
            IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.FbUserId = IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.CurrentUserId;

            // Data is fetched only if the manager now reports authenticated. When the response has
            // an error, nothing is stored.
            if (IWService<NSBackendService, NSBackendManager>.Instance.Manager.IsAuthenticated)
            {
                IWService<NSBackendService, NSBackendManager>.Instance.Manager.GetDataAsync(IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.FbUserId, delegate (NSBackendDataResponse response2)
                {

                });
            }
        }
    }

    protected virtual void OnLoginedEventHandler(NSFBResult result)
    {
        if (result.Status == NSFBResultStatus.Success)
        {

        }
    }

    protected void OnApplicationPause(bool pauseStatus)
    {
        // Pausing uploads the whole profile as JSON, but only when at least 20 seconds of frame
        // time have passed. For example, pausing 15 seconds after the last pause upload skips the
        // upload, and the counter keeps running.
        if (pauseStatus)
        {
            if (setDataDelay >= 20.0f)
            {
                // The counter resets even when not authenticated, so the 20-second window starts
                // again either way.
                setDataDelay = 0.0f;

                if (IWService<NSBackendService, NSBackendManager>.Instance.Manager.IsAuthenticated)
                {
                    Debug.Log("[Sync]: UPLOAD (pause)");

                    // LastSyncDate is set before serialization so the uploaded copy contains it.
                    // The value is local time in the current culture's format.
                    ProfileService.Current.LastSyncDate = DateTime.Now.ToString();
                    IWService<NSBackendService, NSBackendManager>.Instance.Manager.SetDataAsync(IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.FbUserId, JsonConvert.SerializeObject(ProfileService.Current), false);
                }
            }
        }
        else if (getDataDelay >= 10.0f)
        {
            // A resume fetches at most once per 10 seconds. It clears IsFirstSyncProcessed, which
            // OnDataRecievedHandler sets again after a fetch without error.
            IWService<NSBackendService, NSBackendManager>.Instance.Manager.IsFirstSyncProcessed = false;
            getDataDelay = 0.0f;

            if (IWService<NSBackendService, NSBackendManager>.Instance.Manager.IsAuthenticated)
            {
                IWService<NSBackendService, NSBackendManager>.Instance.Manager.GetDataAsync(IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.FbUserId, delegate (NSBackendDataResponse response)
                {

                });
            }
        }
    }

    protected void OnApplicationQuit()
    {
        // Quitting uploads whenever the backend is authenticated, with no throttle.
        if (IWService<NSBackendService, NSBackendManager>.Instance.Manager.IsAuthenticated)
        {
            Debug.Log("[Sync]: UPLOAD (exit)");

            ProfileService.Current.LastSyncDate = DateTime.Now.ToString();
            IWService<NSBackendService, NSBackendManager>.Instance.Manager.SetDataAsync(IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.FbUserId, JsonConvert.SerializeObject(ProfileService.Current), false);
        }
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        // Both counters stop growing at 30, which is above both thresholds, so they stay bounded
        // during long sessions.
        if (setDataDelay < 30.0f)
        {
            setDataDelay += Time.deltaTime;
        }

        if (getDataDelay < 30.0f)
        {
            getDataDelay += Time.deltaTime;
        }

        // The counter is reset on reaching 2, so this branch always runs, and Apply(activeDI) is
        // called about every two seconds.
        if (diApplyCheckDelay < 2.0f)
        {
            diApplyCheckDelay += Time.deltaTime;
            if (diApplyCheckDelay >= 2.0f)
            {
                diApplyCheckDelay = 0.0f;
                Apply(activeDI);
            }
        }
    }
}
