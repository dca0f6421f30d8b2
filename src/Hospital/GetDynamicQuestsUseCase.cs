/*
 * Fetches the quests for one chapter from the server. It uses the locally cached story database
 * only to learn which database version to request. That version comes from the cached copy for the
 * current localization language. The request header combines that language, the version and the
 * chapter ID. The connector's result or error is handed straight to the caller's callbacks.
 */
using System;
using Hospital.Story;
using UnityEngine;

namespace Hospital {
    public class GetDynamicQuestsUseCase {
        private int chapterID;

        public void Execute(int chapterID, 
            DynamicQuestsConnector.OnDynamicQuestsConnector onSuccess, OnFailure onFailure) {
            this.chapterID = chapterID;
            GetDynamicQuestsFromServer(chapterID, onSuccess, onFailure);
        }

        private void GetDynamicQuestsFromServer(int chapterID, 
            DynamicQuestsConnector.OnDynamicQuestsConnector onSucces, OnFailure onFailure) {
            string userLang = I2.Loc.LocalizationManager.CurrentLanguage;

            string cachedData = CacheManager.GetStoryDatabaseFromCache(userLang);
            // With no cached database for this language, the method fails at once without a server
            // call. A cached string that parses to null calls neither callback.
            if (!string.IsNullOrEmpty(cachedData)) {
                StoryDataModel.StoryData storyData = JsonUtility.FromJson<StoryDataModel.StoryData>(cachedData);
                if (storyData != null) {
                    GetQuestsForSelectedLanguage(userLang, storyData.databaseVersion, chapterID, onSucces, onFailure);
                }
            } else {
                onFailure(new Exception("LOCAL DATABASE DOESN'T EXIST"));
            }
        }

        private void GetQuestsForSelectedLanguage(string userLang, int databaseVersion, int chapterID,
            DynamicQuestsConnector.OnDynamicQuestsConnector onSucces, OnFailure onFailure) {
            DynamicQuestsConnector.Instance.GetDynamicQuestsConnector(
                ConnectionHeadeDynamicQuests.SetHeader(userLang, databaseVersion, chapterID),
                data => 
                {
                    onSucces(data);
                }, 
                ex =>
                {
                    onFailure(ex);
                }
            );
        }
    }
}
