/*
 * Signs the local user in and out and remembers the outcome. It also records in the local user
 * settings whether the last action was a logout.
 */
using System;
using UnityEngine;

// Google Play Games / Game Center sign-in through UnityEngine.Social.
public class NSSocialManager
{
    private bool isAuthenticated;

    public bool IsAuthenticated
    {
        get { return isAuthenticated; }
    }

    public virtual void Init()
    {
        Debug.Log("[Social] init");
    }

    public virtual void Authenticate(Action<bool> onComplete = null)
    {
        // The callback runs when the platform answers, so IsAuthenticated keeps its previous value
        // until then.
        Social.localUser.Authenticate(delegate(bool success) {
            Debug.Log("[Social] authenticate: " + success);
            isAuthenticated = success;
            if (success)
            {
                // Only a successful sign-in clears the logout flag; a failed one leaves the flag
                // as it was.
                IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.IsWasLogoutSocial = false;
            }
            if (onComplete != null)
            {
                onComplete(success);
            }
        });
    }

    public virtual void Logout()
    {
        Debug.Log("[Social] logout");
        // Logout changes only local state; no Social call is made here.
        isAuthenticated = false;
        IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.IsWasLogoutSocial = true;
    }
}
