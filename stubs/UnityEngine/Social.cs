// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (Unity engine): the platform's
// achievements service with a plain local user who is not signed in until asked; nothing is sent or shown.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static readonly LocalUser user = new LocalUser();

        public static ILocalUser localUser
        {
            get { return user; }
        }

        // Reporting succeeds only for a signed-in user.
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (callback != null)
            {
                callback(user.authenticated);
            }
        }

        public static void ShowAchievementsUI()
        {
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    internal sealed class LocalUser : ILocalUser
    {
        public bool authenticated { get; internal set; }

        // Signing in always succeeds, at once.
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            if (callback != null)
            {
                callback(true);
            }
        }
    }
}
