/*
 * Loads the story database for a requested language. It prefers the cached copy when that copy's
 * version equals the stored current story version, and otherwise downloads it. Spaces in the
 * language code become underscores and "TestL" maps to English, so cache keys and request headers
 * use the same name. A downloaded database is serialized back into the cache under that language,
 * and the current version is set to the target. With no stored current version (-1), the request
 * fails without touching the cache or server.
 */
using System;
using I2.Loc;
using Newtonsoft.Json;
using UnityEngine;

namespace Hospital
{
    public class GetLanguageUpdateForStoryDatabaseUseCase
    {
        #region _PUBLIC_API_

        public void Execute(string languageCode, StoryDatabaseConnector.OnSuccessStoryDatabaseConnector onSucces, OnFailure onFailure)
        {
            GetLanguageUpdateForStoryDatabaseUseCaseFromServer(languageCode, onSucces, onFailure);
        }

        #endregion

        #region _PRIVATE_API_

        public void GetLanguageUpdateForStoryDatabaseUseCaseFromServer(string languageCode, StoryDatabaseConnector.OnSuccessStoryDatabaseConnector onSucces, OnFailure onFailure)
        {
            // The normalized string is both the cache key and the header language, so it must be
            // fixed before either use; for example "Chinese Simplified" becomes
            // "Chinese_Simplified".
            languageCode = languageCode.Replace(" ", "_");
            if (string.Equals(languageCode, "TestL"))
            {
                languageCode = "English";
            }

            // The target is the version last stored in the cache, and -1 means none is known.
            // Nothing can be compared against -1, so it leads to the failure branch at the end.
            var targetVer = CacheManager.GetCurrentStoryVersion();
            if (targetVer != -1)
            {
                var localDatabase = CacheManager.GetStoryDatabaseFromCache(languageCode);
                if (!string.IsNullOrEmpty(localDatabase))
                {
                    var localStoryData = JsonConvert.DeserializeObject<StoryDataModel.StoryData>(localDatabase, new StoryJsonConverter());
                    // The cached copy is used only on an exact version match. For example, cached
                    // 4 with target 4 returns the cache with hasChanged false, while cached 3 with
                    // target 4 triggers a download.
                    if (localStoryData != null && localStoryData.databaseVersion == targetVer)
                    {
                        onSucces(localStoryData, false);
                        Debug.LogError("GET CACHED LANGUAGE");
                    }
                    else
                    {
                        GetStoryDatabaseForLanguage(languageCode, targetVer, (data, hasChanged) =>
                        {
                            // Writing the fresh data and the target version back means the next
                            // call for this language and version takes the cached branch above.
                            var serServerData = JsonConvert.SerializeObject(data);
                            CacheManager.SetStoryDatabaseToCache(serServerData, languageCode);
                            CacheManager.SetCurrentStoryVersion(targetVer);
                            Debug.LogError("GET STORY VER: " + targetVer + " FROM SERVER: " + languageCode);
                            onSucces(data, hasChanged);
                        }, e =>
                        {
                            Debug.LogError("CANT DOWNLOAD STORY WITH " + languageCode + " LANGUAGE");
                            if (onFailure != null)
                            {
                                onFailure(e);
                            }
                        });
                    }
                }
                else
                {
                    // No cached copy for this language: the server is the only source, and the
                    // result is cached exactly as in the mismatch branch.
                    GetStoryDatabaseForLanguage(languageCode, targetVer, (data, hasChanged) =>
                    {
                        var serServerData = JsonConvert.SerializeObject(data);
                        CacheManager.SetStoryDatabaseToCache(serServerData, languageCode);
                        CacheManager.SetCurrentStoryVersion(targetVer);
                        Debug.LogError("GET STORY VER: " + targetVer + " FROM SERVER: " + languageCode);
                        onSucces(data, hasChanged);
                    }, e =>
                    {
                        Debug.LogError("CANT DOWNLOAD STORY WITH " + languageCode + " LANGUAGE");
                        if (onFailure != null)
                        {
                            onFailure(e);
                        }
                    });
                }
            }
            else
            {
                onFailure(new Exception("Failed to synchronize StoryDatabase"));
            }
        }

        /// <summary>
        /// The third header argument is true here, whereas GetStoryDatabaseUseCase passes false for
        /// its loads.
        /// </summary>
        private void GetStoryDatabaseForLanguage(string userLang, int databaseVersion,
            StoryDatabaseConnector.OnSuccessStoryDatabaseConnector onSucces, OnFailure onFailure)
        {
            StoryDatabaseConnector.Instance.GetStoryDatabase(
                ConnectionHeaderStory.SetHeader(userLang, databaseVersion, true),
                (data, hasChanged) =>
                {
                    onSucces(data, hasChanged);
                },
                ex =>
                {
                    onFailure(ex);
                }
            );
        }

        #endregion
    }
}
