// Stand-in for Facebook.Unity.FB (Facebook SDK for Unity): signs in the one local user that the FACEBOOK_STANDIN_USER setting names; the login is kept on the device between runs, as the SDK keeps its token.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result);

    public static class FB
    {
        /// <summary>The environment variable holding the Facebook user id this machine signs in as; without it a login is cancelled.</summary>
        public const string UserVariable = "FACEBOOK_STANDIN_USER";

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        /// <summary>Signs the local user in, the permissions granted; the callback runs on the next frame.</summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            string user = Environment.GetEnvironmentVariable(UserVariable);
            if (!string.IsNullOrEmpty(user))
            {
                AccessToken.Keep(user);
            }
            LoginResult result = new LoginResult(string.IsNullOrEmpty(user) ? null : AccessToken.CurrentAccessToken);
            if (callback != null)
            {
                PlayerLoop.Post(() => callback(result));
            }
        }

        public static void LogOut()
        {
            AccessToken.Forget();
        }

        sealed class LoginResult : ILoginResult
        {
            public LoginResult(AccessToken token)
            {
                AccessToken = token;
            }

            public AccessToken AccessToken { get; private set; }

            public bool Cancelled
            {
                get { return AccessToken == null; }
            }

            public string Error
            {
                get { return null; }
            }
        }
    }
}
