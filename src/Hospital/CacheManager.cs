using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// Data kept between requests and between runs: other players' public saves (in memory, for a
    /// few minutes), the story database per language and its version (files and player prefs), and
    /// small one-time markers (experience funnel steps logged, infographics button clicked).
    /// </summary>
    public static class CacheManager
    {
        /// <summary>
        /// Anything that stands for a player known by the id of their save.
        /// </summary>
        public interface IGetPublicSave
        {
            string GetSaveID();
        }

        public delegate void OnFailure(Exception ex);

        public delegate void OnPublicSaveGet(PublicSaveModel publicSave);

        public delegate void OnPublicSavesGet(List<PublicSaveModel> publicSaves);

        public delegate void OnUserDataGet(string login, Sprite avatar);

        private class CachedPublicSave
        {
            public PublicSaveModel save;
            public float time;
        }

        /// <summary>
        /// Seconds a public save read from the server is reused without asking again.
        /// </summary>
        private const float PUBLIC_SAVE_CACHE_SECONDS = 300f;

        private const string STORY_VERSION_KEY = "Cache_StoryDatabaseVersion";
        private const string STORY_FILE_FORMAT = "story_database_{0}.json";
        private const string EXP_LOGGED_KEY_FORMAT = "Cache_ExpLogged_{0}_{1}";
        private const string INFOGRAPHICS_CLICKED_KEY = "Cache_InfographicsButtonClicked";

        private static readonly Dictionary<string, CachedPublicSave> publicSaves = new Dictionary<string, CachedPublicSave>();

        #region public saves

        /// <summary>
        /// The public save of one player, from the cache while it is fresh, else from the server.
        /// A save that does not exist reaches onFailure with a null exception.
        /// </summary>
        public static void GetPublicSaveById(string saveID, OnPublicSaveGet onSuccess, OnFailure onFailure, bool forceRefresh = false)
        {
            PublicSaveModel cached;
            if (!forceRefresh && TryGetCached(saveID, out cached))
            {
                if (onSuccess != null)
                {
                    onSuccess(cached);
                }
                return;
            }

            AccountDynamoConnector connector = AccountDynamoConnector.Instance;
            if (connector == null)
            {
                if (onFailure != null)
                {
                    onFailure(new Exception("No connection to read public saves"));
                }
                return;
            }

            connector.GetPublicSave(saveID, publicSave =>
            {
                Store(publicSave);
                if (onSuccess != null)
                {
                    onSuccess(publicSave);
                }
            }, ex =>
            {
                if (onFailure != null)
                {
                    onFailure(ex);
                }
            });
        }

        /// <summary>
        /// The public saves of many players in one answer; those still fresh in the cache are not
        /// asked for again. Players without a public save are missing from the list.
        /// </summary>
        public static void BatchPublicSavesWithResults(List<IGetPublicSave> players, OnPublicSavesGet onSuccess, OnFailure onFailure, bool forceRefresh = false)
        {
            List<PublicSaveModel> found = new List<PublicSaveModel>();
            List<string> toAsk = new List<string>();
            foreach (IGetPublicSave player in players)
            {
                string id = player == null ? null : player.GetSaveID();
                if (string.IsNullOrEmpty(id))
                {
                    continue;
                }
                PublicSaveModel cached;
                if (!forceRefresh && TryGetCached(id, out cached))
                {
                    found.Add(cached);
                }
                else if (!toAsk.Contains(id))
                {
                    toAsk.Add(id);
                }
            }

            if (toAsk.Count == 0)
            {
                if (onSuccess != null)
                {
                    onSuccess(found);
                }
                return;
            }

            AccountDynamoConnector connector = AccountDynamoConnector.Instance;
            if (connector == null)
            {
                if (onFailure != null)
                {
                    onFailure(new Exception("No connection to read public saves"));
                }
                return;
            }

            connector.GetPublicSaves(toAsk, loaded =>
            {
                foreach (PublicSaveModel publicSave in loaded)
                {
                    Store(publicSave);
                    found.Add(publicSave);
                }
                if (onSuccess != null)
                {
                    onSuccess(found);
                }
            }, ex =>
            {
                if (onFailure != null)
                {
                    onFailure(ex);
                }
            });
        }

        /// <summary>
        /// Sets whether the player's plantation waits for help in their public save, so friends see
        /// it. A player without a public save gets one.
        /// </summary>
        public static void UpdatePlantationHelpRequest(string saveID, bool isAnyRequestPending)
        {
            GetPublicSaveById(saveID, publicSave =>
            {
                if (publicSave.PlantationHelpRequest == isAnyRequestPending)
                {
                    return;
                }
                publicSave.PlantationHelpRequest = isAnyRequestPending;
                PostPublicSave(publicSave);
            }, ex =>
            {
                if (ex != null)
                {
                    Debug.LogWarning("Plantation help flag not updated: " + ex.Message);
                    return;
                }
                PostPublicSave(new PublicSaveModel() { SaveID = saveID, PlantationHelpRequest = isAnyRequestPending });
            }, true);
        }

        /// <summary>
        /// Name and avatar of a Facebook user. The Facebook SDK is not part of this build, so the
        /// answer is always a failure.
        /// </summary>
        public static void GetUserDataByFacebookID(string facebookID, OnUserDataGet onSuccess, OnFailure onFailure, bool forceRefresh = false)
        {
            if (onFailure != null)
            {
                onFailure(new Exception("Facebook user data is not available for " + facebookID));
            }
        }

        private static void PostPublicSave(PublicSaveModel publicSave)
        {
            Store(publicSave);
            if (AccountDynamoConnector.Instance != null)
            {
                AccountDynamoConnector.Instance.PostPublicSave(publicSave, null, ex => Debug.LogWarning("Public save not written: " + ex.Message));
            }
        }

        private static bool TryGetCached(string saveID, out PublicSaveModel publicSave)
        {
            CachedPublicSave entry;
            if (saveID != null && publicSaves.TryGetValue(saveID, out entry) && Time.realtimeSinceStartup - entry.time < PUBLIC_SAVE_CACHE_SECONDS)
            {
                publicSave = entry.save;
                return true;
            }
            publicSave = null;
            return false;
        }

        private static void Store(PublicSaveModel publicSave)
        {
            if (publicSave == null || string.IsNullOrEmpty(publicSave.SaveID))
            {
                return;
            }
            publicSaves[publicSave.SaveID] = new CachedPublicSave() { save = publicSave, time = Time.realtimeSinceStartup };
        }

        #endregion

        #region story database

        /// <summary>
        /// The cached story database (JSON) of a language, or null when there is none.
        /// </summary>
        public static string GetStoryDatabaseFromCache(string language)
        {
            string path = StoryPath(language);
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        public static void SetStoryDatabaseToCache(string data, string language)
        {
            File.WriteAllText(StoryPath(language), data ?? string.Empty);
        }

        /// <summary>
        /// The version of the cached story database; -1 when none was stored.
        /// </summary>
        public static int GetCurrentStoryVersion()
        {
            return PlayerPrefs.GetInt(STORY_VERSION_KEY, -1);
        }

        public static void SetCurrentStoryVersion(int version)
        {
            PlayerPrefs.SetInt(STORY_VERSION_KEY, version);
            PlayerPrefs.Save();
        }

        private static string StoryPath(string language)
        {
            string safe = new string((language ?? string.Empty).Select(c => char.IsLetterOrDigit(c) || c == '-' || c == '_' ? c : '_').ToArray());
            return Path.Combine(Application.persistentDataPath, string.Format(STORY_FILE_FORMAT, safe));
        }

        #endregion

        #region markers

        public static bool IsExpLoggedOnLevel(int level, int exp)
        {
            return PlayerPrefs.GetInt(string.Format(EXP_LOGGED_KEY_FORMAT, level, exp), 0) == 1;
        }

        public static void SaveExpLogingOnLevel(int level, int exp)
        {
            PlayerPrefs.SetInt(string.Format(EXP_LOGGED_KEY_FORMAT, level, exp), 1);
        }

        public static bool IsInfographicsButtonClicked()
        {
            return PlayerPrefs.GetInt(INFOGRAPHICS_CLICKED_KEY, 0) == 1;
        }

        public static void MarkInfographicsButtonCliked()
        {
            PlayerPrefs.SetInt(INFOGRAPHICS_CLICKED_KEY, 1);
            PlayerPrefs.Save();
        }

        #endregion
    }
}
