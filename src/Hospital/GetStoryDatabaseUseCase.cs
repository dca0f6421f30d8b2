/*
 * Produces the story database for the current localization language through a chain of fallbacks.
 * The chain runs: cached copy for that language, cached English copy, server download for the
 * language, server download in English, and finally a bundled resource file. The target version
 * comes from BundleManager. A cached copy is returned as is when it matches the target or when no
 * target is known (-1), and is refreshed from the server when the versions differ. Each server
 * success or bundled load writes its data into the cache and records its version as current. The
 * failure callback runs only when the bundled file cannot supply data.
 */
using System;
using System.IO;
using Hospital;
using I2.Loc;
using Newtonsoft.Json;
using UnityEngine;

namespace Hospital
{
    public class GetStoryDatabaseUseCase
    {
        #region _PRIVATE_API_

        /// <summary>
        /// Name passed to Resources.Load in GetFallbackLocalDatabase; the resource must load as a
        /// TextAsset holding story JSON.
        /// </summary>
        private static string STORY_FALLBACK_FILE_NAME = "story_fallback";

        #endregion

        #region _PUBLIC_API_

        public void Execute(StoryDatabaseConnector.OnSuccessStoryDatabaseConnector onSucces, OnFailure onFailure)
        {
            GetStoryDatabaseFromCacheOrServer(onSucces, onFailure);
        }

        #endregion

        #region _PRIVATE_API_

        private void GetStoryDatabaseFromCacheOrServer(StoryDatabaseConnector.OnSuccessStoryDatabaseConnector onSucces, OnFailure onFailure)
        {
            string userLang = I2.Loc.LocalizationManager.CurrentLanguage;
            // Same normalization as GetLanguageUpdateForStoryDatabaseUseCase, so both read and
            // write the same cache keys.
            userLang = userLang.Replace(" ", "_");
            if (string.Equals(userLang, "TestL"))
            {
                userLang = "English";
            }
            
            var localDatabase = CacheManager.GetStoryDatabaseFromCache(userLang);
            var targetVer = BundleManager.GetTargetStoryVersion();

            // Falling back to the cached English copy gives the version check below something to
            // compare, even for a language never downloaded. A later download is still cached
            // under the user's language.
            if (string.IsNullOrEmpty(localDatabase)) {
                localDatabase = CacheManager.GetStoryDatabaseFromCache("English");
            }
            
            if (string.IsNullOrEmpty(localDatabase))
            {
                // Nothing cached at all. With a known target, the method tries the user language,
                // then English, then the bundled file. With -1 it goes straight to the bundled
                // file.
                if (targetVer != -1)
                {
                    GetStoryDatabaseForLanguage(userLang, targetVer, (data, hasChanged) =>
                    {
                        var serServerData = JsonConvert.SerializeObject(data);
                        CacheManager.SetStoryDatabaseToCache(serServerData, userLang);
                        CacheManager.SetCurrentStoryVersion(targetVer);
                        Debug.LogError("GET STORY VER: " + targetVer + " FROM SERVER: " + userLang);
                        onSucces(data, hasChanged);
                    }, e =>
                    {
                        // The user-language error is dropped. If the English download also fails,
                        // the bundled file is loaded, and on success it reports hasChanged true.
                        GetFallbackServerLanguage(targetVer, onSucces, err =>
                        {
                            GetFallbackLocalDatabase(onSucces, onFailure);
                        });
                    });
                }
                else
                {
                    GetFallbackLocalDatabase(onSucces, onFailure);
                }
            }
            else
            {
                var localStoryData = JsonConvert.DeserializeObject<StoryDataModel.StoryData>(localDatabase, new StoryJsonConverter());
                // Worked cases: cached 3 with target 5 downloads version 5. Cached 5 with target 5
                // returns the cache with hasChanged false. Target -1 returns the cache whatever
                // its version.
                if (localStoryData != null && targetVer != -1)
                {
                    if (localStoryData.databaseVersion != targetVer)
                    {
                        GetStoryDatabaseForLanguage(userLang, targetVer, (data, hasChanged) =>
                        {
                            var serServerData = JsonConvert.SerializeObject(data);
                            CacheManager.SetStoryDatabaseToCache(serServerData, userLang);
                            CacheManager.SetCurrentStoryVersion(targetVer);
                            Debug.LogError("GET STORY VER: " + targetVer + " FROM SERVER: " + userLang);
                            onSucces(data, hasChanged);
                        }, e =>
                        {
                            // If both downloads fail, the outdated cached copy is still handed
                            // back, so the caller gets data with hasChanged false and no error.
                            GetFallbackServerLanguage(targetVer, onSucces, err =>
                            {
                                onSucces(localStoryData, false);
                                Debug.LogError("GET CACHED STORY");
                            });
                        });
                    }
                    else
                    {
                        Debug.LogError("GET CACHED STORY");
                        onSucces(localStoryData, false);
                    }
                }
                else if (localStoryData != null)
                {
                    Debug.LogError("GET CACHED STORY");
                    onSucces(localStoryData, false);
                }
                else
                {
                    // Cached text that deserializes to null counts as unusable and is replaced
                    // from the bundled file.
                    GetFallbackLocalDatabase(onSucces, onFailure);
                }
            }
        }

        private void GetStoryDatabaseForLanguage(string userLang, int databaseVersion,
            StoryDatabaseConnector.OnSuccessStoryDatabaseConnector onSucces, OnFailure onFailure)
        {
            StoryDatabaseConnector.Instance.GetStoryDatabase(
                ConnectionHeaderStory.SetHeader(userLang, databaseVersion, false),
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

        /// <summary>
        /// Downloads English at the target version and caches it under "English" rather than the
        /// user language. A later run then reaches it through the English cache fallback.
        /// </summary>
        private void GetFallbackServerLanguage(int targetStoryVersion, StoryDatabaseConnector.OnSuccessStoryDatabaseConnector onSucces, OnFailure onFailure)
        {
            GetStoryDatabaseForLanguage("English", targetStoryVersion, (data, hasChanged) =>
            {
                var serServerData = JsonConvert.SerializeObject(data);
                CacheManager.SetStoryDatabaseToCache(serServerData, "English");
                CacheManager.SetCurrentStoryVersion(targetStoryVersion);
                Debug.LogError("GET STORY VER: " + targetStoryVersion + " FALLBACK LANGUAGE FROM SERVER: English");
                onSucces(data, hasChanged);
            }, onFailure);
        }
        
        /// <summary>
        /// Reads the bundled text asset and caches it as English, taking its own databaseVersion as
        /// the current version; it then reports hasChanged true. A missing asset, empty text or a
        /// null parse all end in the single failure call at the bottom.
        /// </summary>
        private void GetFallbackLocalDatabase(StoryDatabaseConnector.OnSuccessStoryDatabaseConnector onSucces, OnFailure onFailure)
        {
            var isSuccesful = false;
            var fallbackAsset = Resources.Load(STORY_FALLBACK_FILE_NAME) as TextAsset;
            
            if (fallbackAsset != null)
            {
                // StreamReader decodes the raw asset bytes as text, UTF-8 by default, before JSON
                // parsing.
                Stream stream = new MemoryStream(fallbackAsset.bytes);
                StreamReader reader = new StreamReader(stream);
                string content = reader.ReadToEnd();

                if (!string.IsNullOrEmpty(content))
                {
                    var fallbackStoryData = JsonConvert.DeserializeObject<StoryDataModel.StoryData>(content, new StoryJsonConverter());
                    if (fallbackStoryData != null)
                    {
                        CacheManager.SetStoryDatabaseToCache(JsonConvert.SerializeObject(fallbackStoryData), "English");
                        CacheManager.SetCurrentStoryVersion(fallbackStoryData.databaseVersion);
                        Debug.LogError("GET STORY FALLBACK LANGUAGE FROM CACHED FILE");
                        onSucces(fallbackStoryData, true);
                        isSuccesful = true;
                    }
                }
            }

            if (!isSuccesful)
            {
                onFailure(new Exception("Failed to synchronize StoryDatabase"));
            }
        }

        #endregion
    }
}
