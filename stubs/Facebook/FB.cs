// Stand-in for the Facebook SDK for Unity (Facebook.Unity): no real account and nothing is sent
// anywhere. Log-in signs in one local user whose id and name come from the environment variables
// SOCIAL_USER_ID and SOCIAL_USER_NAME (defaults "local-user" and "Player"); the Graph calls the
// game makes answer for that user. Every answer arrives on the main thread in the next frame.
// Each FB.Init (an app start) begins signed out.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET
    }

    public interface IResult
    {
        string Error { get; }

        bool Cancelled { get; }

        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; internal set; }

        public string UserId { get; internal set; }
    }

    internal class FBResult : ILoginResult, IGraphResult
    {
        public string Error { get; set; }

        public bool Cancelled { get; set; }

        public string RawResult { get; set; }

        public Texture2D Texture { get; set; }
    }

    public static class FB
    {
        private static string userName;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        /// <summary>
        /// onHideUnity is never called here, while the real SDK calls it when its own interface
        /// covers or uncovers the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            AccessToken.CurrentAccessToken = null;
            Engine.NextFrame(() =>
            {
                IsInitialized = true;
                onInitComplete?.Invoke();
            });
        }

        /// <summary>
        /// The permissions are ignored and no dialog appears, so the result is never Cancelled and
        /// never carries an error; the real SDK asks the user and can come back cancelled.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            string userId = LocalUser("SOCIAL_USER_ID", "local-user");
            userName = LocalUser("SOCIAL_USER_NAME", "Player");
            var token = new AccessToken { UserId = userId, TokenString = "local-token-" + userId };
            var raw = new JObject { ["user_id"] = token.UserId, ["access_token"] = token.TokenString };
            Engine.NextFrame(() =>
            {
                AccessToken.CurrentAccessToken = token;
                Debug.Log("[Facebook] signed in " + userId + " (" + userName + ")");
                callback?.Invoke(new FBResult { RawResult = raw.ToString(Formatting.None) });
            });
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Debug.Log("[Facebook] signed out");
        }

        /// <summary>
        /// The method is ignored and only /me and /me/picture answer; an email field always comes
        /// back empty, whereas the real Graph API returns what the account and the granted
        /// permissions allow.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            Engine.NextFrame(() => callback?.Invoke(Graph(query)));
        }

        private static FBResult Graph(string query)
        {
            if (!IsLoggedIn)
            {
                return new FBResult { Error = "not signed in" };
            }
            string[] parts = query.Split('?');
            if (parts[0] == "/me/picture")
            {
                return new FBResult { RawResult = Picture().ToString(Formatting.None), Texture = new Texture2D() };
            }
            if (parts[0] != "/me")
            {
                return new FBResult { Error = "unknown path " + parts[0] };
            }
            var user = new JObject { ["id"] = AccessToken.CurrentAccessToken.UserId };
            string fields = parts.Length > 1 && parts[1].StartsWith("fields=") ? parts[1].Substring("fields=".Length) : "name";
            foreach (string field in fields.Split(','))
            {
                switch (field)
                {
                    case "name":
                        user["name"] = userName;
                        break;
                    case "email":
                        user["email"] = string.Empty;
                        break;
                    case "picture":
                        user["picture"] = Picture();
                        break;
                }
            }
            return new FBResult { RawResult = user.ToString(Formatting.None) };
        }

        // The local user has no picture: a blank one with an empty url.
        private static JObject Picture()
        {
            return new JObject { ["data"] = new JObject { ["url"] = string.Empty } };
        }

        private static string LocalUser(string variable, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(variable);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }
    }
}
