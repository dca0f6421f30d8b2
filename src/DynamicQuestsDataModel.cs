/*
 * API response carrying dynamic quests as story quest records, plus the database version they
 * belong to.
 */
using System;
using Hospital.Story;
using UnityEngine;

[Serializable]
public class DynamicQuestsDataModel : MhApiResponse {
    public QuestData data;
    
    [Serializable]
    public class QuestData {
        public int databaseVersion;
        public StoryDataModel.StoryQuestData[] quests;
    }
}
