// Stand-in for Facebook.Unity.AccessToken (Facebook SDK for Unity): the signed-in user's token, kept in PlayerPrefs on this device.
using UnityEngine;

namespace Facebook.Unity
{
    public class AccessToken
    {
        const string UserKey = "Facebook AccessToken UserId";

        AccessToken(string userId)
        {
            UserId = userId;
        }

        public string UserId { get; private set; }

        /// <summary>The token of the user signed in on this device, or null.</summary>
        public static AccessToken CurrentAccessToken
        {
            get
            {
                string userId = PlayerPrefs.GetString(UserKey);
                return string.IsNullOrEmpty(userId) ? null : new AccessToken(userId);
            }
        }

        internal static void Keep(string userId)
        {
            PlayerPrefs.SetString(UserKey, userId);
        }

        internal static void Forget()
        {
            PlayerPrefs.DeleteKey(UserKey);
        }
    }
}
