/*
 * Serializable classes mirroring the story database JSON. Characters own chapters. Chapters hold
 * string-keyed dialogues, predefined quests and codes of earlier chapters. Quests list required
 * actions and small-talk IDs, and small talks hold sentences tagged with a speaker. The use cases
 * read and write this tree as JSON, so field names act as keys and renaming one stops cached and
 * server data from filling it.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class StoryDataModel : MhApiResponse {
    public StoryData data;

    [Serializable]
    public class StoryData {
        public StoryCharacterData[] characters;
        public string chosenLanguage;
        /// <summary>
        /// This is the number the use cases compare with the target version to choose between the
        /// cached copy and a download.
        /// </summary>
        public int databaseVersion;
        public SmallTalkData[] smalltalks;
    }

    [Serializable]
    public class StoryCharacterData {
        public StoryChapterData[] chapters;
        public string code;
        public int cooldown;
        public int id;
        public string name;
    }

    [Serializable]
    public class StoryChapterData {
        public string claim;
        public bool claimInBacklog;
        public string code;
        public int dateStart;
        public int dateStop;
        /// <summary>
        /// Unity's JsonUtility does not fill dictionaries, so this field is populated only by the
        /// Newtonsoft reads that use StoryJsonConverter.
        /// </summary>
        public Dictionary<string, StoryDialogueData> dialogues;
        public string epilogue;
        public bool epilogueInBacklog;
        public int id;
        public string inProgress;
        public bool inProgressInBacklog;
        public int minLevel;
        public string parent;
        public StoryQuestData[] predefinedQuests;
        public string[] previousChapters;
        public int randomQuestCount;
        public string[] tags;
        public string teaser;
        public bool teaserInBacklog;
        public string title;
    }

    [Serializable]
    public class StoryDialogueData {
        public List<StoryDialogueSectionData> dialogue;
        public bool showInBacklog;
    }

    [Serializable]
    public class StoryDialogueSectionData {
        public StoryDialogueSectionAnswerData[] answers;
        public string question;
    }

    [Serializable]
    public class StoryDialogueSectionAnswerData {
        public string action;
        public string answer;
    }

    [Serializable]
    public class StoryQuestData {
        public string description;
        public int id;
        public int minLevel;
        public RequiredActionsData[] requiredActions;
        public int[] smalltalks;
        public string title;
    }

    [Serializable]
    public class RequiredActionsData {
        public int amount;
        public int id;
        public ItemData item;
        public CodeData subject;
        public CodeData type;
    }

    [Serializable]
    public class CodeData {
        public string code;
        public int id;
        public string name;
    }

    [Serializable]
    public class ItemData {
        public string code;
        public int id;
        public string name;
        public string sprite;
        public CodeData type;
    }

    [Serializable]
    public class SmallTalkData {
        public string name;
        public List<SmallTalkAnswerData> sentences;
        public string[] tags;
        public string title;
    }

    [Serializable]
    public class SmallTalkAnswerData {
        public SmallTalkAnswerPersonData Person;
        public string Sentence;
    }

    [Serializable]
    public class SmallTalkAnswerPersonData {
        public string code;
        public string name;
    }
}
