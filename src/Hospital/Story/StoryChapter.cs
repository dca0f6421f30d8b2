/*
 * Models one story chapter: its identity and scheduling numbers, texts per ChapterTextType,
 * dialogue lists per chapter state, quests, tags, completed small talks, and a state object held
 * in a StateManager. A chapter is built either by Init from story data, which picks the teaser or
 * epilogue state, or by LoadFromSave from the '$'-separated string that SaveToString writes. Open,
 * NextState, RefreshCurrentState and Stop then forward events to that state, so one of the
 * builders must have set it first. Each quest's completion and progress events are wired to
 * private handlers, which raise onChapterComplete once every quest is done and
 * onChapterTaskProgress on any progress. UpdateLanguage copies translated texts from a second
 * chapter built from new-language data.
 */
using Hospital.Story.Dialogue;
using Hospital.Story.States;
using Hospital.SmallTalks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Events;

namespace Hospital.Story
{
    public class StoryChapter
    {

        #region Variables
        #endregion

        #region Cons

        /// <summary>
        /// Codes of the chapters listed as previous in the data. They are kept as raw codes and
        /// saved '%'-joined, while the resolved chapter objects are stored separately in
        /// ChapterAncestors through SetAncenstors.
        /// </summary>
        private string[] chapterAncestorCodes;
        private StateManager State;
        private List<StoryQuest> quests;
        /// <summary>
        /// Only non-empty dialogue lists are ever stored, by Init and by ParseDialogudeSections
        /// alike, so a present key means at least one dialogue exists for that state.
        /// </summary>
        private Dictionary<StoryChapterState.StoryChapterStateType, List<StoryChapterDialogue>> dialogue_sections;

        private Dictionary<ChapterTextType, StoryChapterDescription> descriptions;
        /// <summary>
        /// Raised by OnQuestComplete only when every quest in the list is completed.
        /// </summary>
        public UnityEngine.Events.UnityAction onChapterComplete;
        /// <summary>
        /// Raised for each progress event from any subscribed quest.
        /// </summary>
        public UnityEngine.Events.UnityAction onChapterTaskProgress;

        /// <summary>
        /// These collections are created here because Init and LoadFromSave add to them. Tags and
        /// ChapterAncestors are not created, and stay null until Init, ParseTags or SetAncenstors
        /// sets them.
        /// </summary>
        public StoryChapter()
        {
            State = new StateManager();
            quests = new List<StoryQuest>();
            dialogue_sections = new Dictionary<StoryChapterState.StoryChapterStateType, List<StoryChapterDialogue>>();
            descriptions = new Dictionary<ChapterTextType, StoryChapterDescription>();
            SmallTalksCompletedNames = new List<string>();
        }
        #endregion

        #region Properties
        public int ID { get; private set; }
        public string Parent_Code { get; private set; }
        public int MinLevel { get; private set; }
        public int DateStart { get; private set; }
        public int DateStop { get; private set; }
        /// <summary>
        /// Reads the Text of the Title description, which Init always adds with backlog visibility
        /// on.
        /// </summary>
        public string Title { get { return GetStateDescription(ChapterTextType.Title).Text; } private set { } }
        public string Code { get; private set; }
        public int ChapterNumber { get; private set; }
        public int RandomQuestCount { get; private set; }
        public bool HasDialogueModeActive { get; private set; }
        public bool HasBeenSeen { get; private set; }
        public List<SmallTalkTag> Tags { get; private set; }
        public StoryCharacter.StoryCharacterTag ChapterCharacterTag { get; private set; }
        public List<StoryChapter> ChapterAncestors { get; private set; }
        public List<string> SmallTalksCompletedNames { get; private set; }
        #endregion

        #region Functions
        /// <summary>
        /// Expects the 17 '$'-separated fields in the order SaveToString writes them, from index 0
        /// (character tag) through 16 (small talk names); the closing '$' adds an empty 18th
        /// element that is ignored. Descriptions and dialogue sections are filled with
        /// Dictionary.Add and quests are appended. So this must run on a freshly constructed
        /// chapter, not one already filled by Init or an earlier load, or Add throws on the
        /// repeated key. It returns true even for a null or empty string, in which case nothing is
        /// set.
        /// </summary>
        public bool LoadFromSave(string saveString)
        {
            if (!string.IsNullOrEmpty(saveString))
            {
                string[] words = saveString.Split('$');

                ChapterCharacterTag = (StoryCharacter.StoryCharacterTag)Enum.Parse(typeof(StoryCharacter.StoryCharacterTag), words[0]);
                ID = int.Parse(words[1]);
                Parent_Code = words[2];
                Code = words[3];
                MinLevel = int.Parse(words[4]);
                DateStart = int.Parse(words[5]);
                DateStop = int.Parse(words[6]);
                ParseChapterAncestorIDs(words[7]);
                ParseTags(words[8]);
                RandomQuestCount = int.Parse(words[9]);
                HasDialogueModeActive = bool.Parse(words[10]);
                ParseDescriptions(words[11]);
                ParseDialogudeSections(words[12]);
                ParseQuests(words[13]);
                State.State = StoryParser.ParseChapterState(this, words[14]);
                HasBeenSeen = bool.Parse(words[15]);
                ParseSmallTalksNames(words[16]);
            }

            return true;
        }

        /// <summary>
        /// Writes the fields in the exact order LoadFromSave reads them, each preceded by '$', plus
        /// a closing '$'. Nested lists use '%'. Descriptions and dialogue sections use '^' inside
        /// each entry and '&amp;' between dialogues, and dialogues and answers add their own '*'
        /// and '~'. Codes, texts and small talk names containing these characters would misalign
        /// the reload split. Example: a chapter with no completed small talks ends in &lt;seen
        /// flag&gt;$$, so the small-talk field reads back as empty.
        /// </summary>
        public string SaveToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(ChapterCharacterTag.CheckedEnumValue());
            builder.Append("$"); builder.Append(ID.CheckedAmount(0, int.MaxValue, "Story Chapter ID: ").ToString());
            builder.Append("$"); builder.Append(Parent_Code);
            builder.Append("$"); builder.Append(Code);
            builder.Append("$"); builder.Append(MinLevel.CheckedAmount(0, int.MaxValue, "Story Chapter MinLevel: ").ToString());
            builder.Append("$"); builder.Append(DateStart.CheckedAmount(0, int.MaxValue, "Story Chapter DateStart: ").ToString());
            builder.Append("$"); builder.Append(DateStop.CheckedAmount(0, int.MaxValue, "Story Chapter DateStop: ").ToString());
            builder.Append("$"); builder.Append(SaveChapterAncestorIDs());
            builder.Append("$"); builder.Append(SaveTags());
            builder.Append("$"); builder.Append(RandomQuestCount.CheckedAmount(0, int.MaxValue, "Story Chapter RandomQuestCount: ").ToString());
            builder.Append("$"); builder.Append(HasDialogueModeActive.CheckedBool().ToString());
            builder.Append("$"); builder.Append(SaveDescriptions());
            builder.Append("$"); builder.Append(SaveDialogueSections());
            builder.Append("$");
            // Quest strings are '%'-joined. With no quests the field is empty, which ParseQuests
            // skips.
            for (int i = 0; i < quests.Count; i++)
            {
                builder.Append(quests[i].SaveToString());
                if(i < quests.Count - 1)
                {
                    builder.Append("%");
                }
            }
            // A null state leaves this field empty.
            builder.Append("$"); if (State.State != null)
            {
                builder.Append(State.State.SaveToString());
            }
            builder.Append("$"); builder.Append(HasBeenSeen.CheckedBool().ToString());
            builder.Append("$");
            if (SmallTalksCompletedNames != null && SmallTalksCompletedNames.Count > 0)
            {
                for (int i = 0; i < SmallTalksCompletedNames.Count; i++)
                {
                    builder.Append(SmallTalksCompletedNames[i]);
                    if (i < SmallTalksCompletedNames.Count - 1)
                    {
                        builder.Append("%");
                    }
                }
            }
            builder.Append("$");
            return builder.ToString();
        }

        /// <summary>
        /// Returns an empty string when no state is set or the state is not a StoryChapterState.
        /// </summary>
        public string GetDescription()
        {
            if (State != null && State.State != null)
            {
                var chapterState = State.State as Hospital.Story.States.StoryChapterState;
                if (chapterState != null)
                {
                    return chapterState.GetDescription();
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// Returns null, not an empty list, for a state with no dialogues.
        /// </summary>
        public List<StoryChapterDialogue> GetDialogues(StoryChapterState.StoryChapterStateType selectedState)
        {
            if (dialogue_sections.ContainsKey(selectedState))
            {
                return dialogue_sections[selectedState];
            }

            return null;
        }

        public bool HasDialoguesInCurrentChapterState()
        {
            StoryChapterState.StoryChapterStateType state = GetCurrentChapterState();
            if (dialogue_sections.ContainsKey(state))
            {
                return true;
            }
            return false;
        }

        public List<StoryQuest> GetStoryQuests()
        {
            return quests;
        }
        /// <summary>
        /// Dynamic quests get the same handlers as predefined ones. Removing a handler before
        /// adding it keeps it attached once even if the same quest is passed again, and Contains
        /// prevents duplicate list entries. The random quest count is then zeroed and the current
        /// state receives Opened, so a state must already be set.
        /// </summary>
        public void Open(List<StoryQuest> dynamicQuestse = null)
        {
            if (dynamicQuestse != null && dynamicQuestse.Count > 0)
            {
                for (int i = 0; i < dynamicQuestse.Count; i++)
                {
                    dynamicQuestse[i].onQuestComplete -= OnQuestComplete;
                    dynamicQuestse[i].onQuestComplete += OnQuestComplete;

                    dynamicQuestse[i].onQuestProgress -= OnChapterTaskProgress;
                    dynamicQuestse[i].onQuestProgress += OnChapterTaskProgress;

                    if (!quests.Contains(dynamicQuestse[i]))
                    {
                        quests.Add(dynamicQuestse[i]);
                    }
                }
            }

            RandomQuestCount = 0;
            State.State.Notify(StoryEvent.Event.Opened);
        }

        public string[] GetChapterAncestorsCodes()
        {
            return chapterAncestorCodes;
        }

        /// <summary>
        /// Returns false and changes nothing for null data. Skips tag names not defined in
        /// SmallTalkTag and dialogue keys that are not StoryChapterStateType names. Also skips
        /// dialogues and quests for which StoryMapper returns null. Every dialogue in one section
        /// gets that section's showInBacklog flag. Like LoadFromSave, it adds descriptions and
        /// sections with Dictionary.Add, so it must run only once on a fresh chapter.
        /// </summary>
        public bool Init(StoryDataModel.StoryChapterData chapterDataModel, StoryCharacter.StoryCharacterTag chapterCharacterTag)
        {
            if (chapterDataModel != null)
            {
                ChapterCharacterTag = chapterCharacterTag;
                ID = chapterDataModel.id;
                Parent_Code = chapterDataModel.parent;
                Code = chapterDataModel.code;
                MinLevel = chapterDataModel.minLevel;
                DateStart = chapterDataModel.dateStart;
                DateStop = chapterDataModel.dateStop;
                chapterAncestorCodes = chapterDataModel.previousChapters;
                RandomQuestCount = chapterDataModel.randomQuestCount;

                Tags = new List<SmallTalkTag>();
                if (chapterDataModel.tags != null && chapterDataModel.tags.Length > 0)
                {
                    for (int i = 0; i < chapterDataModel.tags.Length; i++)
                    {
                        if (Enum.IsDefined(typeof(SmallTalkTag), chapterDataModel.tags[i]))
                        {
                            Tags.Add((SmallTalkTag)Enum.Parse(typeof(SmallTalkTag), chapterDataModel.tags[i]));
                        }

                    }
                }

                // Dialogue mode always starts off after Init.
                SetDialogueMode(false);

                // The title is always visible in the backlog; the other four texts take their
                // backlog flags from the data.
                descriptions.Add(ChapterTextType.Title, new StoryChapterDescription(chapterDataModel.title, true));
                descriptions.Add(ChapterTextType.Teaser, new StoryChapterDescription(chapterDataModel.teaser, chapterDataModel.teaserInBacklog));
                descriptions.Add(ChapterTextType.InProgress, new StoryChapterDescription(chapterDataModel.inProgress, chapterDataModel.inProgressInBacklog));
                descriptions.Add(ChapterTextType.Claim, new StoryChapterDescription(chapterDataModel.claim, chapterDataModel.claimInBacklog));
                descriptions.Add(ChapterTextType.Epilogue, new StoryChapterDescription(chapterDataModel.epilogue, chapterDataModel.epilogueInBacklog));

                if (chapterDataModel.dialogues != null && chapterDataModel.dialogues.Count > 0)
                {
                    foreach (KeyValuePair<string, StoryDataModel.StoryDialogueData> entry in chapterDataModel.dialogues)
                    {
                        if (Enum.IsDefined(typeof(StoryChapterState.StoryChapterStateType), entry.Key))
                        {
                            List<StoryChapterDialogue> parsed_dialogues = new List<StoryChapterDialogue>();
                            foreach (StoryDataModel.StoryDialogueSectionData item in entry.Value.dialogue)
                            {
                                StoryChapterDialogue chapterDialogue = StoryMapper.Map(item, entry.Value.showInBacklog);
                                if (chapterDialogue != null)
                                {
                                    parsed_dialogues.Add(chapterDialogue);
                                }
                            }

                            if (parsed_dialogues.Count > 0)
                            {
                                // A section is stored only when at least one of its dialogues
                                // mapped, keeping dialogue_sections free of empty lists.
                                dialogue_sections.Add((StoryChapterState.StoryChapterStateType)(Enum.Parse(typeof(StoryChapterState.StoryChapterStateType), entry.Key)), parsed_dialogues);
                            }
                        }
                    }
                }

                if (chapterDataModel.predefinedQuests != null && chapterDataModel.predefinedQuests.Length > 0)
                {
                    for (int i = 0; i < chapterDataModel.predefinedQuests.Length; i++)
                    {
                        StoryQuest quest = StoryMapper.Map(this, chapterDataModel.predefinedQuests[i]);

                        if (quest != null)
                        {
                            quest.onQuestComplete -= OnQuestComplete;
                            quest.onQuestComplete += OnQuestComplete;

                            quest.onQuestProgress -= OnChapterTaskProgress;
                            quest.onQuestProgress += OnChapterTaskProgress;

                            quests.Add(quest);
                        }
                    }
                }

                // A chapter whose code the story controller already reports as completed starts in
                // the epilogue state; any other chapter starts in the teaser state.
                if (!ReferenceHolder.Get().storyController.IsChapterCodeNameCompleted(Code))
                {
                    State.State = new StoryChapterTeaserState(this);
                }
                else
                {
                    State.State = new StoryChapterEpilogueState(this);
                }


                return true;
            }

            return false;
        }

        /// <summary>
        /// Asks each quest to recompute its actions; the chapter state is not touched.
        /// </summary>
        public void RecalcChapter()
        {
            if (quests != null && quests.Count > 0)
            {
                for (int i = 0; i < quests.Count; i++)
                {
                    quests[i].RecalcQuestActions();
                }
            }
        }

        public void SetAncenstors(List<StoryChapter> chapters)
        {
            ChapterAncestors = chapters;
        }

        public void SetChapterNumber(int number)
        {
            this.ChapterNumber = number;
        }
        public void SetChapterToBeSeen()
        {
            HasBeenSeen = true;
        }

        /// <summary>
        /// Sends Update to the current state first, then, when sendNotification is true, broadcasts
        /// this chapter through the story notification center, so listeners see the state after the
        /// update.
        /// </summary>
        public void RefreshCurrentState(bool sendNotification = true)
        {
            State.State.Notify(StoryEvent.Event.Update);
            if (sendNotification)
            {
                StoryNotificationCenter.Instance.story.InvokeUpdate(this);
            }
        }

        public void NextState()
        {
            State.State.Notify(StoryEvent.Event.Next);
        }

        public void SetDialogueMode(bool isActive)
        {
            HasDialogueModeActive = isActive;
        }

        /// <summary>
        /// Builds a story-type box with the localized chapter-gift name and a fresh roll of
        /// chapter-gift random rewards from GameState on each call. The two callbacks go to the box
        /// model.
        /// </summary>
        public MyBeautyFactory.BoxOpening.BaseBoxModel GetReward(System.Action onSaveAction, System.Action onCloseAction = null)
        {
            return new MyBeautyFactory.BoxOpening.StandardBoxModel(
                BoxAssetsDatabase.BoxAssetsType.Story,
                I2.Loc.ScriptLocalization.Get("GIFT_SYSTEM/GIFT_CHAPTER_NAME"),
                null,
                GameState.Get().GetGiftRandomRewards(AlgorithmHolder.AlgorithmGiftPackType.ChapterGift, EconomySource.ChapterBox, string.Empty),
                onSaveAction,
                onCloseAction
            );
        }

        public void SetState(IState state)
        {
            State.State = state;
        }

        /// <summary>
        /// Clears the seen flag on each dialogue of the current state's section, then returns as
        /// soon as that key is handled. A state without a section leaves every flag as it is.
        /// </summary>
        public void SetAllDialoguesInCurrentStateAsUnseen()
        {
            StoryChapterState.StoryChapterStateType state = GetCurrentChapterState();
            foreach (var entry in dialogue_sections)
            {
                if (entry.Key == state)
                {
                    if (entry.Value != null && entry.Value.Count > 0)
                    {
                        for (int i = 0; i < entry.Value.Count; i++)
                        {
                            entry.Value[i].SetSeenState(false);
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Returns true when every dialogue in currentState's section has HasSeen set, and also
        /// when that state has no section. The first unseen dialogue ends the scan with false.
        /// </summary>
        public bool isAllDialoguesUnseen(StoryChapterState.StoryChapterStateType currentState)
        {
            bool allSeen = true;
            foreach (var entry in dialogue_sections)
            {
                if (entry.Key == currentState)
                {
                    if (entry.Value != null && entry.Value.Count > 0)
                    {
                        for (int i = 0; i < entry.Value.Count; i++)
                        {
                            if (!entry.Value[i].HasSeen)
                            {
                                allSeen = false;
                                break;
                            }
                        }
                    }
                    return allSeen;
                }
            }

            return allSeen;
        }

        /// <summary>
        /// Falls back to Default when no state is set or the state is not a StoryChapterState.
        /// </summary>
        public StoryChapterState.StoryChapterStateType GetCurrentChapterState()
        {
            if (State != null && State.State != null)
            {
                var chapterState = State.State as Hospital.Story.States.StoryChapterState;
                if (chapterState != null)
                {
                    return chapterState.GetStateType();
                }
            }

            return Hospital.Story.States.StoryChapterState.StoryChapterStateType.Default;
        }

        /// <summary>
        /// Ignores names already recorded, so each small talk is listed once.
        /// </summary>
        public void SetSmallTalkAsCompleted(string smallTalkName)
        {
            if (SmallTalksCompletedNames != null && !SmallTalksCompletedNames.Contains(smallTalkName))
            {
                SmallTalksCompletedNames.Add(smallTalkName);
            }
        }

        #region Overrides IStoryNode Methods
        /// <summary>
        /// Sends Closed to the current state, which must already be set.
        /// </summary>
        public void Stop()
        {
            State.State.Notify(StoryEvent.Event.Closed);
        }


        #endregion

        #endregion

        /// <summary>
        /// Returns true for a chapter with no quests, since none is left incomplete.
        /// </summary>
        public bool IsChapterTasksCompleted()
        {
            foreach (StoryQuest quest in quests)
            {
                if (!quest.Completed)
                {
                    return false;
                }
            }

            return true;
        }

        #region Private Methods
        /// <summary>
        /// Returns an empty string when there are no ancestor codes, and ParseChapterAncestorIDs
        /// then leaves chapterAncestorCodes unchanged.
        /// </summary>
        private string SaveChapterAncestorIDs()
        {
            StringBuilder builder = new StringBuilder();
            if (chapterAncestorCodes != null && chapterAncestorCodes.Length > 0)
            {
                for (int i = 0; i < chapterAncestorCodes.Length; i++)
                {
                    builder.Append(chapterAncestorCodes[i]);
                    if (i < chapterAncestorCodes.Length - 1)
                    {
                        builder.Append("%");
                    }
                }
            }

            return builder.ToString();
        }
        /// <summary>
        /// Tags are written by enum name, which ParseTags reads back through Enum.IsDefined and
        /// Enum.Parse.
        /// </summary>
        private string SaveTags()
        {
            StringBuilder builder = new StringBuilder();
            if (Tags != null && Tags.Count > 0)
            {
                for (int i = 0; i < Tags.Count; i++)
                {
                    builder.Append(Tags[i]);
                    if (i < Tags.Count - 1)
                    {
                        builder.Append("%");
                    }

                }
            }

            return builder.ToString();
        }
        /// <summary>
        /// Each entry is key^text^flag, with entries joined by '%'. The order follows dictionary
        /// enumeration; ParseDescriptions does not rely on it, because it keys each entry by the
        /// saved type.
        /// </summary>
        private string SaveDescriptions()
        {
            StringBuilder builder = new StringBuilder();

            if (descriptions.Count > 0)
            {
                for (int i = 0; i < descriptions.Count; i++)
                {
                    KeyValuePair<ChapterTextType, StoryChapterDescription> entry = descriptions.ElementAt(i);

                    builder.Append(entry.Key.CheckedEnumValue());
                    builder.Append("^");
                    builder.Append(entry.Value.Text);
                    builder.Append("^");
                    builder.Append(entry.Value.VisibleInBacklog.CheckedBool());

                    if (i < descriptions.Count - 1)
                    {
                        builder.Append("%");
                    }
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Each section is written as state^d1&amp;d2, and sections are joined by '%', where d1 and
        /// d2 are StoryChapterDialogue save strings. A section with a single dialogue has no
        /// '&amp;'.
        /// </summary>
        private string SaveDialogueSections()
        {
            StringBuilder builder = new StringBuilder();
            if (dialogue_sections.Count > 0)
            {
                for (int i = 0; i < dialogue_sections.Count; i++)
                {
                    KeyValuePair<StoryChapterState.StoryChapterStateType, List<StoryChapterDialogue>> section = dialogue_sections.ElementAt(i);

                    builder.Append(section.Key.CheckedEnumValue());
                    builder.Append("^");
                    if (section.Value.Count > 0)
                    {
                        for (int j = 0; j < section.Value.Count; j++)
                        {
                            builder.Append(section.Value[j].SaveToString());
                            if (j < section.Value.Count - 1)
                            {
                                builder.Append("&");
                            }
                        }
                    }
                    if (i < dialogue_sections.Count - 1)
                    {
                        builder.Append("%");
                    }
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Empty input leaves chapterAncestorCodes as it was. Otherwise every '%' token, including
        /// any empty one, becomes a code.
        /// </summary>
        private void ParseChapterAncestorIDs(string saveString)
        {
            if (!string.IsNullOrEmpty(saveString))
            {
                string[] IDs = saveString.Split('%');
                if (IDs != null && IDs.Length > 0)
                {
                    chapterAncestorCodes = IDs;
                }
            }
        }

        /// <summary>
        /// Always replaces Tags with a new list. Empty tokens and names not defined in SmallTalkTag
        /// are dropped, so an empty field yields an empty list.
        /// </summary>
        private void ParseTags(string saveString)
        {
            Tags = new List<SmallTalkTag>();
            string[] rawTags = saveString.Split('%');
            if (rawTags != null && rawTags.Length > 0)
            {
                for (int i = 0; i < rawTags.Length; i++)
                {
                    if (!String.IsNullOrEmpty(rawTags[i]))
                    {
                        if (Enum.IsDefined(typeof(SmallTalkTag), rawTags[i]))
                        {
                            Tags.Add((SmallTalkTag)Enum.Parse(typeof(SmallTalkTag), rawTags[i]));
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Each non-empty '%' entry must split into three '^' parts: the type name, the text and a
        /// bool. The text therefore cannot contain '^' or '%'.
        /// </summary>
        private void ParseDescriptions(string saveString)
        {
            if (!string.IsNullOrEmpty(saveString))
            {
                string[] rawData = saveString.Split('%');
                if (rawData != null && rawData.Length > 0)
                {
                    for (int i = 0; i < rawData.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(rawData[i]))
                        {
                            string[] data = rawData[i].Split('^');
                            if (data != null && data.Length > 0)
                            {
                                descriptions.Add((ChapterTextType)Enum.Parse(typeof(ChapterTextType), data[0]),
                                    new StoryChapterDescription(data[1], bool.Parse(data[2])));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Skips sections whose key is not a StoryChapterStateType name or whose dialogues parse to
        /// nothing. The method returns true in every case.
        /// </summary>
        private bool ParseDialogudeSections(string saveString)
        {
            if (!string.IsNullOrEmpty(saveString))
            {
                string[] rawData = saveString.Split('%');
                if (rawData != null && rawData.Length > 0)
                {
                    for (int i = 0; i < rawData.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(rawData[i]))
                        {
                            string[] data = rawData[i].Split('^');
                            if (Enum.IsDefined(typeof(StoryChapterState.StoryChapterStateType), data[0]))
                            {
                                List<StoryChapterDialogue> chapterDialogues = StoryParser.ParseChapterDialogues(data[1]);
                                if (chapterDialogues != null && chapterDialogues.Count > 0)
                                {
                                    dialogue_sections.Add((StoryChapterState.StoryChapterStateType)(Enum.Parse(typeof(StoryChapterState.StoryChapterStateType), data[0])), chapterDialogues);
                                }
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Each '%' token is passed to StoryParser.ParseQuest with this chapter. Quests that parse
        /// are wired to the same completion and progress handlers as in Init, then appended.
        /// </summary>
        private void ParseQuests(string saveString)
        {
            if (!string.IsNullOrEmpty(saveString))
            {
                string[] tokens = saveString.Split('%');
                for (int i = 0; i < tokens.Length; i++)
                {
                    StoryQuest quest = StoryParser.ParseQuest(this, tokens[i]);

                    if (quest != null)
                    {
                        quest.onQuestComplete -= OnQuestComplete;
                        quest.onQuestComplete += OnQuestComplete;

                        quest.onQuestProgress -= OnChapterTaskProgress;
                        quest.onQuestProgress += OnChapterTaskProgress;

                        quests.Add(quest);
                    }
                }
            }
        }

        /// <summary>
        /// Tokens are added without the duplicate check that SetSmallTalkAsCompleted applies.
        /// </summary>
        private void ParseSmallTalksNames(string saveString)
        {
            if (!string.IsNullOrEmpty(saveString))
            {
                string[] tokens = saveString.Split('%');
                if (tokens != null && tokens.Length > 0)
                {
                    for (int i = 0; i < tokens.Length; i++)
                    {
                        SmallTalksCompletedNames.Add(tokens[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when that text type was never added.
        /// </summary>
        public StoryChapterDescription GetStateDescription(ChapterTextType chapterTextType)
        {
            if (descriptions.ContainsKey(chapterTextType))
            {
                return descriptions[chapterTextType];
            }

            return null;
        }

        /// <summary>
        /// Reports the backlog flag of the first dialogue in the section. After Init every dialogue
        /// in a section shares that flag, so the first stands for all. Returns false for states
        /// without dialogues.
        /// </summary>
        public bool IsDialogueActiveInbacklog(StoryChapterState.StoryChapterStateType storyChapterStateType)
        {
            if (dialogue_sections != null && dialogue_sections.ContainsKey(storyChapterStateType))
            {
                List<StoryChapterDialogue> dialogues = dialogue_sections[storyChapterStateType];
                if (dialogues != null && dialogues.Count > 0)
                {
                    return dialogues[0].VisibleInBacklog;
                }
            }

            return false;
        }

        /// <summary>
        /// Runs on each quest completion and stops at the first incomplete quest, so
        /// onChapterComplete fires only once all quests are done. It fires again if another
        /// completion event arrives after that.
        /// </summary>
        private void OnQuestComplete()
        {
            for (int i = 0; i < quests.Count; i++)
            {
                if (!quests[i].Completed)
                {
                    return;
                }
            }

            if (onChapterComplete != null)
            {
                onChapterComplete();
            }
        }

        private void OnChapterTaskProgress()
        {
            if (onChapterTaskProgress != null)
            {
                onChapterTaskProgress();
            }
        }

        #endregion
        #region dev
        /// <summary>
        /// Runs dev_CompleteQuest on every quest in list order.
        /// </summary>
        public void dev_CompleteChapter()
        {
            if (quests != null && quests.Count > 0)
            {
                for (int i = 0; i < quests.Count; i++)
                {
                    quests[i].dev_CompleteQuest();
                }
            }
        }
        #endregion
        #region Language
        /// <summary>
        /// Takes translated texts from a chapter built from new-language data. Dialogue sections
        /// are matched by state key, then by index when both lists have the same non-zero length.
        /// Quests are matched purely by index and only when both lists have the same non-zero
        /// count, so both chapters must list their quests in the same order.
        /// </summary>
        public void UpdateLanguage(StoryChapter chapter)
        {
            if (chapter != null)
            {
                Title = chapter.Title;
                descriptions = chapter.descriptions;

                if (descriptions != null && chapter.descriptions != null && descriptions.Count > 0 && descriptions.Count == chapter.descriptions.Count)
                {
                    foreach (KeyValuePair<ChapterTextType, StoryChapterDescription> entry in descriptions)
                    {
                        ChapterTextType key = entry.Key;
                        if (chapter.descriptions.ContainsKey(key))
                        {
                            descriptions[key].UpdateLanguage(chapter.descriptions[key]);
                        }
                    }
                }

                if (dialogue_sections != null && chapter.dialogue_sections != null && dialogue_sections.Count > 0 && dialogue_sections.Count == chapter.dialogue_sections.Count)
                {
                    foreach (KeyValuePair<StoryChapterState.StoryChapterStateType, List<StoryChapterDialogue>> entry in dialogue_sections)
                    {
                        StoryChapterState.StoryChapterStateType key = entry.Key;
                        if (chapter.dialogue_sections.ContainsKey(key))
                        {
                            if (dialogue_sections[key].Count > 0 && dialogue_sections[key].Count == chapter.dialogue_sections[key].Count)
                            {
                                for (int i = 0; i < dialogue_sections[key].Count; i++)
                                {
                                    dialogue_sections[key][i].UpdateLanguage(chapter.dialogue_sections[key][i]);
                                }
                            }
                        }
                    }
                }


                List<StoryQuest> taskChapter = chapter.GetStoryQuests();
                if (taskChapter != null && taskChapter.Count > 0 && quests != null && quests.Count > 0 && quests.Count == taskChapter.Count)
                {
                    for (int i = 0; i < quests.Count; i++)
                    {
                        quests[i].UpdateLocaliztion(taskChapter[i]);
                    }
                }
            }
        }
        #endregion
    }
}
