// Sign-in SDK stand-in for the Facebook SDK (Facebook.Unity), not the real service: signs in as POSER_FACEBOOK_EMAIL
// (a name without @ is an account that has no e-mail).
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool _isUnityShown);

    public delegate void FacebookDelegate<T>(T _result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult { }

    public interface IGraphResult : IResult { }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
    }

    public static class FB
    {
        private class Result : ILoginResult, IGraphResult
        {
            public IDictionary<string, object> ResultDictionary { get; } = new Dictionary<string, object>();
        }

        // The signed-in account's profile.
        private static string email;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate _onInitComplete, HideUnityDelegate _onHideUnity)
        {
            IsInitialized = true;
            _onInitComplete?.Invoke();
        }

        // App events go nowhere here.
        public static void ActivateApp()
        {
        }

        public static void LogInWithReadPermissions(IEnumerable<string> _permissions, FacebookDelegate<ILoginResult> _callback)
        {
            string account = Environment.GetEnvironmentVariable("POSER_FACEBOOK_EMAIL");
            AccessToken.CurrentAccessToken = string.IsNullOrEmpty(account) ? null : new AccessToken();
            email = account != null && account.Contains('@') ? account : null;
            _callback(new Result());
        }

        // Graph query "me?fields=a,b": answers the asked fields the profile has (only email).
        public static void API(string _query, HttpMethod _method, FacebookDelegate<IGraphResult> _callback)
        {
            Result result = new Result();
            string[] parts = _query.Split('?');
            // A query made while signed out gets an empty result with no error here, where the SDK
            // reports an error.
            if (IsLoggedIn && parts[0] == "me" && parts.Length > 1 && parts[1].StartsWith("fields="))
            {
                foreach (string field in parts[1].Substring(7).Split(','))
                {
                    // Only email is ever filled here, while the Graph API also answers fields such
                    // as id and name.
                    if (field == "email" && email != null)
                    {
                        result.ResultDictionary[field] = email;
                    }
                }
            }
            _callback(result);
        }
    }
}
