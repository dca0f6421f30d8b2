/*
 * Builds and refreshes the story quest screen: a scroll of character portraits, one per chapter
 * group, and for the selected group either a backlog of chapter panels or a single talk or confirm
 * view for the chapter that is in dialogue mode. InitializeUI loads the portraits from the story
 * controller's sorted chapters, subscribes Story_Refresh to story updates and renders the selected
 * group. Portrait clicks, story updates and dialogue answers all come back through
 * InitChapterPanelScreen. sortedChapters, selectedIndex and currentCharacterTag are shared state
 * that the rebuild methods read, so InitializeUI has to run before any refresh. Buttons built here
 * move chapters between states, start tutorials, take donations and collect rewards, and Exit
 * unsubscribes and closes the panel.
 */
using System;
using System.Collections.Generic;
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.Events;
using Hospital.Story.States;
using static Hospital.Story.StoryCharacter;
using Hospital.Story;
using Hospital.Story.Actions;
using MyBeautyFactory.BoxOpening.UI;
using Hospital.Story.Actions.Items;
using Hospital.Story.Dialogue;
using I2.Loc;
using TMPro;
using Hospital;
using UnityEngine.UI;
using SmartUI;

namespace MyBeautyFactory
{
    /// <summary>
    /// Holds the quest screen's view state between rebuilds and turns story chapter data into panel
    /// data objects for QuestsScreenController's scroll managers; within this class Open, from the
    /// UIInitializer base, is called only from InitializeUI.
    /// </summary>
    public class QuestScreenInitializer : UIInitializer
    {
        /// <summary>
        /// Source of every scroll manager used here (portraits, chapter panels, task panels and
        /// talk buttons), and it also receives the finished QuestsScreenData through Initialize.
        /// </summary>
        [SerializeField] private QuestsScreenController questScreenController;
        
        [Header("AnswerButtonDelays")]
        [SerializeField] private FloatReference showAnswerButtonsDelay;
        [SerializeField] private FloatReference showAnswerButtonsInterval;
        
        /// <summary>
        /// One linked list of chapters per portrait, in the order GetSortedChapters returns;
        /// portrait position, selectedIndex and the list index all refer to the same entry. It is
        /// reloaded only in InitPortraitsScrollData.
        /// </summary>
        private List<LinkedList<StoryChapter>> sortedChapters;

        /// <summary>
        /// Index into sortedChapters of the portrait whose chapters are shown; Story_Refresh and
        /// NextDialogueClick rebuild from it, so it has to stay within the range of sortedChapters.
        /// </summary>
        public int selectedIndex = 0;
        /// <summary>
        /// Set when a portrait click starts a rebuild and cleared at the end of either
        /// InitChapterPanelScreen overload, so further portrait clicks are ignored until that
        /// rebuild has finished.
        /// </summary>
        private bool isPortraitClick = false;
        /// <summary>
        /// Character last rendered in the screen header; comparing it with the next character sets
        /// resetAvatar, so the avatar is reset only when the character actually changes.
        /// </summary>
        private StoryCharacter.StoryCharacterTag currentCharacterTag = StoryCharacter.StoryCharacterTag.Default;

        /// <summary>
        /// Rebuilds the whole screen for the portrait at selectedID. The -= before += keeps
        /// Story_Refresh subscribed once even when InitializeUI is called again on an open screen.
        /// When there are no sorted chapters, InitPortraitsScrollData returns false, so the handler
        /// stays unsubscribed, no chapter panel is built and Open is not called.
        /// </summary>
        public void InitializeUI(int selectedID = 0)
        {
            isPortraitClick = false;
            selectedIndex = selectedID;
            // Portraits are cleared first because InitPortraitsScrollData only appends views.
            ClearData();
            DestroyCharacter();
            StoryNotificationCenter.Instance.story.Update -= Story_Refresh;
            if (InitPortraitsScrollData(selectedID))
            {
                StoryNotificationCenter.Instance.story.Update += Story_Refresh;
                InitChapterPanelScreen(selectedIndex);
                Open();
            }
        }

        /// <summary>
        /// Shared by the close button, the tutorial buttons, decline and the reward flow; it stops
        /// story updates from reaching this screen before asking for a badge refresh and closing
        /// the quest panel.
        /// </summary>
        public override void Exit()
        {
            StoryNotificationCenter.Instance.story.Update -= Story_Refresh;
            BadgeNotificationCenter.onBadgeRefreshDemand();
            UIManager.onClosePanel(UiPanel.QuestScreen);
        }

        /// <summary>
        /// Unsubscribes so that the story update event does not keep calling Story_Refresh on a
        /// destroyed component.
        /// </summary>
        private void OnDestroy()
        {
            StoryNotificationCenter.Instance.story.Update -= Story_Refresh;
        }

        /// <summary>
        /// Handler for story updates and the rebuild used after each dialogue step. With a chapter
        /// it goes to the overload that redraws only when that chapter matters to the selected
        /// portrait; without one (the default null) it rebuilds the selected portrait's whole
        /// panel.
        /// </summary>
        void Story_Refresh(StoryChapter chapter = null)
        {
            if(chapter != null)
            {
                InitChapterPanelScreen(chapter);   
            }
            else
            {
                InitChapterPanelScreen(selectedIndex);
            }
        }   

        /// <summary>
        /// Walks the portrait views in scroll order and returns the first whose chapter tag equals
        /// Tag, skipping the view at position characterIndex; the default -1 never matches a
        /// position, so nothing is skipped. For example, with tags A, B, A and characterIndex 0, a
        /// search for A returns the third view. Returns null when no other portrait has the tag.
        /// </summary>
        public GameObject GetCharacter(StoryCharacter.StoryCharacterTag Tag, int characterIndex = -1)
        {
            var allStaffPortraits = questScreenController.GetStaffPrtraitsScrollPanel().GetViews();
            int index = 0;
            foreach (var staffPortrait in allStaffPortraits) 
            {
                if (index != characterIndex && staffPortrait.data.ChapterCharacterTag == Tag)
                {
                    return ((Component) staffPortrait).gameObject;
                }
                index++;
            }
            return null;
        }
        
        /// <summary>
        /// Returns the task panel at position taskIndex in the single-chapter task list, or null
        /// when taskIndex is negative or past the last view; the views are counted off while
        /// enumerating rather than indexed directly.
        /// </summary>
        public GameObject GetTaskPanel(int taskIndex)
        {
            var allTasks = questScreenController.GetTasksScrollPanelManager().GetViews();
            int index = 0;
            foreach (var task in allTasks) 
            {
                if (taskIndex == index)
                {
                    return ((Component) task).gameObject;
                }
                index++;
            }
            return null;
        }
        
        /// <summary>
        /// Same lookup as GetTaskPanel, but in the task list of the last chapter panel in the
        /// backlog scroll, which is the first chapter of the group not in Epilogue, or the final
        /// chapter when all of them are in Epilogue.
        /// </summary>
        public GameObject GetTaskPanelBacklog(int taskIndex)
        {
            var chapterPanelController = GetLastChapterViewElement();  // Get Last Chapter with Quests Tasks
            var allTasks = chapterPanelController.GetTasksScrollPanelManager().GetViews();
            int index = 0;
            foreach (var task in allTasks) 
            {
                if (taskIndex == index)
                {
                    return ((Component) task).gameObject;
                }
                index++;
            }
            return null;
        }

        /// <summary>
        /// Returns the first talk button not marked negative. Accept buttons and plain
        /// next-dialogue buttons are both built with isNegative false, so this is the first
        /// non-decline answer of the current dialogue, or null when only decline buttons exist or
        /// none were built.
        /// </summary>
        public GameObject GetAcceptButton()
        {
            var allAnswerButtons = questScreenController.GetTalkButtonsPanelManager().GetViews();
            foreach (var answerButton in allAnswerButtons) 
            {
                if (!answerButton.data.isNegative)
                {
                    return ((Component) answerButton).gameObject;
                }   
            }
            return null;
        }

        private void ClearData()
        {
            questScreenController.GetStaffPrtraitsScrollPanel().ClearScroll();
        }

        /// <summary>
        /// Reloads sortedChapters and appends one portrait per chapter group, working out its
        /// badge, its task badges, its colour and whether it can be clicked. Returns false without
        /// touching the scroll when there are no groups, and InitializeUI then skips opening. Once
        /// all portraits exist it raises ChapterIntroShowed for the first chapter of the group at
        /// selectedID, if that index is in range.
        /// </summary>
        private bool InitPortraitsScrollData(int selectedID)
        {
            sortedChapters = ReferenceHolder.Get().storyController.GetSortedChapters();
            StoryChapter lastEpologueChapter = null;
            if (sortedChapters == null || sortedChapters.Count <= 0)
            {
                return false;
            }
            for (int i = 0; i < sortedChapters.Count; i++)
            {
                // The for-loop variable i is a single variable shared by all iterations, so the
                // click closure below captures this per-iteration copy; capturing i directly would
                // make every portrait use sortedChapters.Count.
                int index = i;
                List<TaskBadgeData> taskBadgesDataList = new List<TaskBadgeData>();
                int lastChapterId;
                // Finds the first chapter in the group that is opened or in Intro, together with
                // its 1-based position, which becomes the portrait's chapter number; when none
                // qualifies, the chapter is null, the number is 1 and the badge stays locked.
                var activeChapter = GetActiveChapterFromLinkedList(sortedChapters[index], out lastChapterId);
                ChapterIndicatorController.BadgeType chapterBadgeType = ChapterIndicatorController.BadgeType.locked;
                // The portrait's character and look come from the first chapter of the group.
                var characterData = ResourcesHolder.Get().storyCharactersDatabase.GetStoryCharacterInfo(sortedChapters[index].First.Value.ChapterCharacterTag);
                // Result of isDiagRoomExist for the group's character; it colours the portrait,
                // makes it interactable and decides whether an Intro chapter earns the inProgress
                // badge.
                bool isCharacterEnabled = HospitalDataHolder.Instance.isDiagRoomExist(sortedChapters[index].First.Value.ChapterCharacterTag);
                if (activeChapter != null)
                {
                    var storyQuests = activeChapter.GetStoryQuests();
                    if (storyQuests != null && storyQuests.Count > 0)
                    {
                        //if chapter it's in intro state then we just
                        //show a marker that this chapter has been opened
                        bool hasAnyUncompleteTask = false; 
                        // An Intro chapter gets no task badges even when it has quests, and its
                        // badge stays locked unless the character is enabled.
                        if (activeChapter.GetCurrentChapterState() == StoryChapterState.StoryChapterStateType.Intro)
                        {
                            if (isCharacterEnabled)
                            {
                                chapterBadgeType = ChapterIndicatorController.BadgeType.inProgress;
                            }                             
                            
                        }
                        else
                        {
                            // Each quest yields one task badge with its progress, goal and action,
                            // and a single incomplete quest is enough for inProgress. For example,
                            // quests at 3/3 and 1/5 give two badges and inProgress, while 3/3 and
                            // 5/5 give completed.
                            for (int j = 0; j < storyQuests.Count; j++)
                            {
                                TaskBadgeData taskData = new TaskBadgeData();
                                taskData.currentProgress = storyQuests[j].GetTaskProgress();
                                taskData.requiredProgress = storyQuests[j].GetTaskGoal();
                                taskData.storyAction = storyQuests[j].GetStoryAction();
                                taskBadgesDataList.Add(taskData);

                                if (!storyQuests[j].Completed)
                                {
                                    hasAnyUncompleteTask = true;
                                }
                            }

                            chapterBadgeType = hasAnyUncompleteTask
                                ? ChapterIndicatorController.BadgeType.inProgress
                                : ChapterIndicatorController.BadgeType.completed;                            
                        }
                    }
                    else if (activeChapter.GetCurrentChapterState() == StoryChapterState.StoryChapterStateType.Intro
                                && isCharacterEnabled)
                    {
                        // A chapter without quests shows inProgress only in Intro with the
                        // character enabled; every other case, including later states with no
                        // quests, is locked.
                        chapterBadgeType = ChapterIndicatorController.BadgeType.inProgress;
                    }
                    else
                    {
                        chapterBadgeType = ChapterIndicatorController.BadgeType.locked;
                    }
                }
                
                
                
                // The avatar background switches between colored and colorless on the same flag
                // that sets isInteractable.
                StaffPortraitData staffPortrait = new StaffPortraitData
                {
                    avatarPrefab = characterData.AvatarPrab,
                    avatarData = new StaffAvatarData{bgType = (isCharacterEnabled
                        ? MireTra.StaffAvatarUI.BgType.colored
                        : MireTra.StaffAvatarUI.BgType.colorless)},
                    chapterNo = lastChapterId,
                    taskBadgesData = taskBadgesDataList,
                    chapterBadgeType = chapterBadgeType,
                    onClickAction = () =>
                    {
                        // Ignores clicks on the portrait already shown and clicks that arrive
                        // while an earlier click's rebuild is still running;
                        // InitChapterPanelScreen clears isPortraitClick when it is done.
                        if (!isPortraitClick && selectedIndex != index)
                        {
                            isPortraitClick = true;
                            DestroyCharacter();
                            selectedIndex = index;
                            InitChapterPanelScreen(index);
                        }
                    },
                    isInteractable = isCharacterEnabled,
                    ChapterCharacterTag = characterData.Tag
                };

                // Only the group at selectedID is remembered, so the intro event below reports the
                // first chapter of the initially selected portrait.
                if (i == selectedID)
                {
                    lastEpologueChapter = sortedChapters[index].First.Value;
                }
                questScreenController.GetStaffPrtraitsScrollPanel().AddView(staffPortrait);
            }

            questScreenController.GetStaffPrtraitsScrollPanel().SetScrollPanelActive(true);

            if (lastEpologueChapter != null)
            {
                NotificationCenter.Instance.ChapterIntroShowed.Invoke(new ChapterStoryEventArgs(lastEpologueChapter));
            }
            
            return true;
        }

        /// <summary>
        /// Full rebuild for one group. The chapter scroll is hidden and emptied first; then a
        /// chapter in dialogue mode takes precedence and gets the talk view, and otherwise the
        /// group's chapters are laid out as a backlog. An index past the end leaves the scroll
        /// hidden and empty. isPortraitClick is cleared at the end so that portraits accept clicks
        /// again.
        /// </summary>
        void InitChapterPanelScreen(int index)
        {
            questScreenController.GetChapterPanelsScrollManager().SetScrollPanelActive(false);
            questScreenController.GetChapterPanelsScrollManager().ClearScroll();
            if (sortedChapters != null && index < sortedChapters.Count)
            {
                var chapter = GetOpenDialogueChapterFromLinkedList(sortedChapters[index]);
                if (chapter == null)
                {
                    InitChaptersScroll(sortedChapters[index]);
                }
                else
                {
                    InitSingleChapterTalk(chapter); 
                }
            }

            isPortraitClick = false;
        }

        /// <summary>
        /// Partial refresh for a story update about one chapter. When the selected group has a
        /// chapter in dialogue mode, the talk view is rebuilt only if the update concerns that same
        /// chapter code, so updates for other chapters leave the conversation as it is. When no
        /// chapter is in dialogue mode, the backlog is rebuilt whichever chapter changed. A null
        /// chapter only clears isPortraitClick.
        /// </summary>
        void InitChapterPanelScreen(StoryChapter chapter)
        {
            if (chapter != null && selectedIndex < sortedChapters.Count)
            {
                var selectedChapter = GetOpenDialogueChapterFromLinkedList(sortedChapters[selectedIndex]);
                if (selectedChapter != null)
                {
                    if (selectedChapter.Code == chapter.Code)
                    {
                        questScreenController.GetChapterPanelsScrollManager().SetScrollPanelActive(false);
                        questScreenController.GetChapterPanelsScrollManager().ClearScroll();
                        InitSingleChapterTalk(selectedChapter);   
                    }
                }
                else
                {
                    InitChaptersScroll(sortedChapters[selectedIndex]);
                }
            }

            isPortraitClick = false;
        }

        /// <summary>
        /// Builds the backlog for one group. It walks from the first chapter and moves on only past
        /// chapters in Epilogue, so it shows every finished chapter up to and including the first
        /// one still open; for example, states Epilogue, Epilogue, InProgress, Teaser yield three
        /// panels. The header comes from the character of the last chapter visited, and any Intro
        /// or Claim chapter found is reported after the scroll is shown.
        /// </summary>
        void InitChaptersScroll(LinkedList<StoryChapter> storyChapters)
        {
            questScreenController.GetChapterPanelsScrollManager().ClearScroll();
            var chapterNode = storyChapters.First;
            StoryCharacterTag lastCharacterTag = StoryCharacterTag.Default;
            StoryCharacterInfo charInfo = null;
            StoryChapter introChapter = null;
            StoryChapter thxChapter = null;
            while (chapterNode != null)
            {
                // Declared inside the loop so that each button closure below keeps its own chapter
                // instead of the last one visited.
                var tempChapter = chapterNode.Value;
                // Chapters shown in Intro are marked as seen here, before their panels are built.
                if (tempChapter.GetCurrentChapterState() == StoryChapterState.StoryChapterStateType.Intro)
                {
                    tempChapter.SetChapterToBeSeen();
                }
                lastCharacterTag = tempChapter.ChapterCharacterTag;
                ChapterPanelData chapterPanelData = new ChapterPanelData
                {
                    chapterTitle = ReplaceStoryCharacterName(tempChapter.Title),
                    chapterTeaser =
                        ReplaceStoryCharacterName(tempChapter.GetStateDescription(ChapterTextType.Teaser).Text),
                    chapterInProgress = ReplaceStoryCharacterName(tempChapter.GetStateDescription(ChapterTextType.InProgress).Text),
                    chapterEpilogue = ReplaceStoryCharacterName(tempChapter.GetStateDescription(ChapterTextType.Epilogue).Text),
                    isTeaserActive = tempChapter.GetStateDescription(ChapterTextType.Teaser).VisibleInBacklog,
                    isInProgressTextActive = tempChapter.GetStateDescription(ChapterTextType.InProgress).VisibleInBacklog,
                    isEpilogueActive = tempChapter.GetStateDescription(ChapterTextType.Epilogue).VisibleInBacklog,
                    isBacklogActive = tempChapter.IsDialogueActiveInbacklog(StoryChapterState.StoryChapterStateType.Intro),
                    isThxBacklogActive = tempChapter.IsDialogueActiveInbacklog(StoryChapterState.StoryChapterStateType.Thx)
                };

                // Completion comes from the story controller by chapter code, and it overrides the
                // chapter's current state when the view strategy and the backlog content are
                // chosen.
                bool isChapterCompleted =
                    ReferenceHolder.Get().storyController.IsChapterCodeNameCompleted(tempChapter.Code);
                
                SetSingleChapterDataStrategy(chapterPanelData, tempChapter, isChapterCompleted);

                // Once the number of opened chapters reaches
                // StoryController.MAX_OPENED_CHAPTER_AMOUNT, the start button is greyed and only
                // shows a message. Otherwise it reports the start, puts the chapter into dialogue
                // mode, refreshes its state and records the start level for analytics.
                if (StorySynchronizer.Instance.GetAllOpenedChaptersAmount() >= StoryController.MAX_OPENED_CHAPTER_AMOUNT)
                {
                    chapterPanelData.startChapterButtonData = new ButtonUI2Data
                    {
                        onClick = () =>
                        {
                            MessageController.instance.ShowMessage(66);
                        },
                        isGrayscale = true
                    };
                }
                else
                {
                    chapterPanelData.startChapterButtonData = new ButtonUI2Data
                    {
                        onClick = () =>
                        {
                            NotificationCenter.Instance.ChapterIntoStartAction.Invoke(new ChapterStoryEventArgs(tempChapter));
                            tempChapter.SetDialogueMode(true);
                            tempChapter.RefreshCurrentState();
                            AnalyticsController.instance.SaveChapterStartLevel(tempChapter);
                        },
                        isGrayscale = false
                    };
                }
                
                // Claiming after all tasks are done reports the analytics event first and then
                // moves the chapter to its next state.
                chapterPanelData.onTasksCompletedButtonClick = () =>
                {
                    AnalyticsController.instance.ReportChapterEvent(tempChapter);
                    tempChapter.NextState();
                };
                
                // charInfo is reassigned for every chapter, so after the loop it describes the
                // last chapter visited and supplies the screen header.
                charInfo = ResourcesHolder.Get().storyCharactersDatabase.GetStoryCharacterInfo(lastCharacterTag);
                chapterPanelData.staffNameKey = charInfo.characterNameTerm;
                // Runs after the strategy and start button are set, because it adds the panel view
                // straight away and then fills that panel's sub-lists.
                SetSingleChapterData(chapterPanelData, tempChapter, isChapterCompleted);
                
                // Only an Epilogue chapter lets the walk continue; any other state ends the loop
                // after this panel.
                chapterNode = tempChapter.GetCurrentChapterState() == StoryChapterState.StoryChapterStateType.Epilogue ? chapterNode.Next : null;
                // The scroll reset and the two notifications fire once per panel built, not once
                // per rebuild.
                questScreenController.SetChaptersScrollRectScrollVerticalPosition(0f);
                NotificationCenter.Instance.CharacterHistoryOpened.Invoke(new ChapterStoryCharacterEventArgs(lastCharacterTag));
                NotificationCenter.Instance.ChapterSummaryDialogueOpened.Invoke(new ChapterStoryEventArgs(tempChapter, -1, true, -1));
                
                // Only Epilogue chapters let the loop continue, so an Intro or Claim chapter can
                // only be the last one visited, and each of these variables holds at most that
                // final chapter.
                if (tempChapter.GetCurrentChapterState() ==
                            StoryChapterState.StoryChapterStateType.Intro)
                {
                    introChapter = tempChapter;
                }
                
                if (tempChapter.GetCurrentChapterState() ==
                    StoryChapterState.StoryChapterStateType.Claim)
                {
                    thxChapter = tempChapter;
                }
            }



            // resetAvatar compares the previous character with this one before currentCharacterTag
            // is updated on the line after this object; swapping those steps would always make it
            // false.
            QuestsScreenData questScreenData = new QuestsScreenData
            {
                viewStrategy = new ChaptersQuestsScreenViewStrategy(),
                closeButtonAction = () =>
                {
                    Exit();
                },
                facilityIcon = HospitalDataHolder.Instance.GetStoryGfxRoomSymbol(lastCharacterTag),
                screenTitleKey = charInfo.StoryTitle,
                characterAvatarPrefab = charInfo.MainPrab,
                resetAvatar = currentCharacterTag != charInfo.Tag,
            };
            currentCharacterTag = charInfo.Tag;
            // The scroll is reactivated before Initialize because InitChapterPanelScreen hid it,
            // and its position is reset only after the views are in place.
            questScreenController.GetChapterPanelsScrollManager().SetScrollPanelActive(true);
            questScreenController.Initialize(questScreenData);

            questScreenController.GetChapterPanelsScrollManager().ResetScrollPosition();

            if (introChapter != null)
            {
                NotificationCenter.Instance.ChapterIntroShowed.Invoke(new ChapterStoryEventArgs(introChapter));
            }
            // Raised on every backlog rebuild; the argument carries null when no Claim chapter was
            // shown.
            NotificationCenter.Instance.ChapterBacklogRendered.Invoke(new ChapterStoryEventArgs(thxChapter));
        }

        /// <summary>
        /// Renders one chapter in dialogue mode. InProgress gets a confirm view that lists its
        /// quests and has a confirm button. Any other state gets a talk view with the first unseen
        /// dialogue of that state and one button per answer; if every dialogue of the state has
        /// been seen, the bubble text stays unset and no buttons are added. Both paths hand the
        /// data to the controller and raise ChapterBacklogRendered with empty arguments.
        /// </summary>
        void InitSingleChapterTalk(StoryChapter storyChapter)
        {
            questScreenController.GetTalkButtonsPanelManager().ClearScroll();
            questScreenController.GetTasksScrollPanelManager().ClearScroll();


            StoryChapterState.StoryChapterStateType chapterState = storyChapter.GetCurrentChapterState();
            var charInfo = ResourcesHolder.Get().storyCharactersDatabase
                .GetStoryCharacterInfo(storyChapter.ChapterCharacterTag);
            QuestsScreenData questScreenData = new QuestsScreenData
            {
                chapterTitleText = storyChapter.Title,
                facilityIcon = HospitalDataHolder.Instance.GetStoryGfxRoomSymbol(storyChapter.ChapterCharacterTag),
                screenTitleKey = charInfo.StoryTitle,
                characterAvatarPrefab = charInfo.MainPrab,                               
                resetAvatar = currentCharacterTag != storyChapter.ChapterCharacterTag,
            };
            currentCharacterTag = storyChapter.ChapterCharacterTag;
            if (chapterState == StoryChapterState.StoryChapterStateType.InProgress)
            {
                //InPROGRESS
                questScreenData.viewStrategy = new ConfirmChapterQuestsScreenViewStrategy();
                questScreenData.staffSpeechBubbleText = storyChapter.GetDescription();

                var quests = storyChapter.GetStoryQuests();
                if (quests != null && quests.Count > 0)
                {
                    for (int i = 0; i < quests.Count; i++)
                    {
                        // Incomplete quests show progress and goal, with an icon type of none when
                        // the quest has no sprite; completed quests carry only the title and the
                        // completed strategy.
                        if (!quests[i].Completed)
                        {
                            Sprite taskIconSprite = quests[i].GeTaskSprite();
                            QuestsTaskPanelData taskData = new QuestsTaskPanelData
                            {
                                taskTitle = quests[i].Title,
                                taskIcon = taskIconSprite,
                                iconType =
                                    taskIconSprite != null
                                        ? QuestTaskIconController.IconType.sprite
                                        : QuestTaskIconController.IconType.none,
                                currentAmount = quests[i].GetTaskProgress(),
                                requiredAmount = quests[i].GetTaskGoal()
                            };

                            // A tutorial task gets a button that leaves dialogue mode, closes the
                            // screen and hands the quest index and amounts to the tutorial; other
                            // tasks get no button in this view.
                            bool isTutorial = TutorialValues_MBF.IsTutorialButtonInChapterTaskActive(
                                storyChapter.Code, i);
                            
                            if (isTutorial)
                            {
                                // A copy of i for the closure, for the same reason as index in
                                // InitPortraitsScrollData.
                                int questIndex = i;
                                taskData.onTutorialButtonClick = () =>
                                {
                                    storyChapter.SetDialogueMode(false);
                                    storyChapter.RefreshCurrentState();
                                    Exit();
                                    TutorialValues_MBF.OnChapterTaskTutorialButtonClicked(storyChapter, questIndex, taskData.currentAmount, taskData.requiredAmount);
                                };
                            }
                            
                            if (isTutorial)
                            {
                                taskData.viewStrategy = new ButtonQuestsTaskPanelViewStrategy();
                            }
                            else
                            {
                                taskData.viewStrategy = new NoButtonTaskPanelViewStrategy();
                            }
                            
                            questScreenController.GetTasksScrollPanelManager().AddView(taskData);
                        }
                        else
                        {
                            QuestsTaskPanelData taskData = new QuestsTaskPanelData
                            {
                                taskTitle = quests[i].Title,
                            };
                            taskData.viewStrategy = new CompletedQuestsTaskPanelViewStrategy();
                            questScreenController.GetTasksScrollPanelManager().AddView(taskData);
                        }
                    }
                }


                // The confirm button works only while the tutorial reports the quest start button
                // as active; otherwise it is greyed with a null onClick. Clicking it leaves
                // dialogue mode, closes the screen and starts the quest tutorial.
                bool isTutorialButtonActive = TutorialValues_MBF.IsQuestsStartButtonActive(storyChapter.Code);
                questScreenData.confirmChapterButtonData = new ButtonUI2Data
                {
                    onClick = isTutorialButtonActive ? (UnityAction)(() =>
                    {
                        storyChapter.SetDialogueMode(false);
                        storyChapter.RefreshCurrentState();
                        Exit();
                        NotificationCenter.Instance.ChapterQuestTutorialStarted.Invoke(new ChapterStoryEventArgs(storyChapter));
                    
                    }) : null,
                    isGrayscale = !isTutorialButtonActive
                };
                NotificationCenter.Instance.ChapterSummaryDialogueOpened.Invoke(new ChapterStoryEventArgs(storyChapter));
                
            }
            else
            {
                questScreenData.viewStrategy = new TalkQuestsScreenViewStrategy();

                List<StoryChapterDialogue> chapterDialogues = storyChapter.GetDialogues(chapterState);
                if (chapterDialogues != null && chapterDialogues.Count > 0)
                {
                    for (int i = 0; i < chapterDialogues.Count; i++)
                    {
                        // Only the first unseen dialogue is shown; the break at the end of this
                        // block stops the loop after it, so each rebuild moves on by at most one
                        // question.
                        if (!chapterDialogues[i].HasSeen)
                        {
                            questScreenData.staffSpeechBubbleText =
                                ReplaceStoryCharacterName(chapterDialogues[i].Question);

                            for (int j = 0; j < chapterDialogues[i].Answers.Count; j++)
                            {
                                // Each answer becomes a button whose appearance delay grows with
                                // its position j among the answers.
                                switch (chapterDialogues[i].Answers[j].Action)
                                {
                                    case StoryChapterDialogueAnswer.ChapterDialogueAnswerType.ACCEPT:
                                        var acceptChapter = storyChapter;
                                        TalkButtonPanelData buttonAcceptPanelData = new TalkButtonPanelData
                                        {
                                            buttonData = new ButtonUI2Data
                                            {
                                                buttonText = ReplaceStoryCharacterName(
                                                    chapterDialogues[i].Answers[j].Answer),
                                                onClick = () =>
                                                {
                                                    // The chapter state is read when the button is
                                                    // clicked, not when it is built. Intro reports the
                                                    // acceptance and opens the chapter. Thx closes the
                                                    // screen before the reward box opens, and
                                                    // FinishChapter runs only from the reward callback.
                                                    // Any other state simply advances.
                                                    switch (acceptChapter.GetCurrentChapterState())
                                                    {
                                                        case StoryChapterState.StoryChapterStateType.Intro:
                                                            NotificationCenter.Instance.ChapterAccepted.Invoke(new ChapterStoryEventArgs(storyChapter));
                                                            ReferenceHolder.Get().storyController.OpenChapter(acceptChapter);
                                                            break;
                                                        case StoryChapterState.StoryChapterStateType.Thx:
                                                            StoryNotificationCenter.Instance.story.Update -= Story_Refresh;
                                                            Exit();
                                                            CollectChapterReward(acceptChapter, () =>
                                                            {
                                                                ReferenceHolder.Get().storyController.FinishChapter(acceptChapter);
                                                            });

                                                            break;
                                                        default:
                                                            acceptChapter.NextState();
                                                            break;
                                                    }
                                                },
                                                isGrayscale = false
                                            },
                                            viewStrategy = new TalkButtonPanelViewStrategy(),
                                            isNegative = false,
                                            showDelay = GetAnswerButtonShowDelay(j),
                                        };
                                        questScreenController.GetTalkButtonsPanelManager().AddView(buttonAcceptPanelData);
                                        break;
                                    case StoryChapterDialogueAnswer.ChapterDialogueAnswerType.DECLINE:
                                        var declineChapter = storyChapter;
                                        // Decline is active only while the tutorial reports the
                                        // quest start button as active. It marks every dialogue of
                                        // the current state unseen, so the conversation starts
                                        // again from the first question next time, then leaves
                                        // dialogue mode and closes the screen.
                                        bool isTutorialButtonActiveDecline = TutorialValues_MBF.IsQuestsStartButtonActive(storyChapter.Code);
                                        
                                        TalkButtonPanelData buttonDeclinePanelData = new TalkButtonPanelData
                                        {
                                            buttonData = new ButtonUI2Data
                                            {
                                                buttonText = ReplaceStoryCharacterName(
                                                    chapterDialogues[i].Answers[j].Answer),
                                                onClick = isTutorialButtonActiveDecline ? (UnityAction)
                                                    (() =>
                                                    {
                                                        declineChapter.SetAllDialoguesInCurrentStateAsUnseen();
                                                        declineChapter.SetDialogueMode(false);
                                                        declineChapter.RefreshCurrentState();
                                                        Exit();
                                                    })
                                                
                                                    : null,
                                                isGrayscale = !isTutorialButtonActiveDecline
                                            },
                                            viewStrategy = new TalkButtonPanelViewStrategy(),
                                            isNegative = true,
                                            showDelay = GetAnswerButtonShowDelay(j),
                                        };
                                        questScreenController.GetTalkButtonsPanelManager().AddView(buttonDeclinePanelData);
                                        break;
                                    default:
                                        // For the last dialogue the button passes null, which
                                        // tells NextDialogueClick to end the conversation instead
                                        // of marking it seen and rebuilding; earlier dialogues
                                        // pass themselves. With three dialogues, answers to the
                                        // third pass null.
                                        var selectedDialogue = (i == chapterDialogues.Count -1) ? null : chapterDialogues[i];
                                        var selectedChapterNext = storyChapter;
                                        TalkButtonPanelData buttonPanelData = new TalkButtonPanelData
                                        {
                                            buttonData = new ButtonUI2Data
                                            {
                                                buttonText = ReplaceStoryCharacterName(
                                                    chapterDialogues[i].Answers[j].Answer),
                                                onClick = () =>
                                                {
                                                    NextDialogueClick(selectedChapterNext, selectedDialogue);
                                                },
                                                isGrayscale = false
                                            },
                                            viewStrategy = new TalkButtonPanelViewStrategy(),
                                            isNegative = false,
                                            showDelay = GetAnswerButtonShowDelay(j),
                                        };
                                        questScreenController.GetTalkButtonsPanelManager().AddView(buttonPanelData);
                                        break;
                                }
                            }
                            
                            // Reached for the final dialogue of the state, the one whose answers
                            // end the conversation.
                            if (i == chapterDialogues.Count -1)
                            {
                                NotificationCenter.Instance.ChapterConfirmQuestScreenOpened.Invoke(new ChapterStoryEventArgs(storyChapter));
                            }
                            break;
                        }
                    }

                }
            }

            questScreenController.Initialize(questScreenData);
            
            NotificationCenter.Instance.ChapterBacklogRendered.Invoke(new ChapterStoryEventArgs());
            
            
        }

        /// <summary>
        /// A non-null dialogue is marked seen and the selected portrait is rebuilt, so the next
        /// unseen dialogue appears; this relies on selectedIndex still pointing at the chapter's
        /// group. A null dialogue means the last question was answered, and the chapter moves on
        /// exactly as with the ACCEPT button: Intro opens it, Thx closes the screen and collects
        /// the reward before FinishChapter, and other states advance.
        /// </summary>
        private void NextDialogueClick(StoryChapter chapter, StoryChapterDialogue dialogue)
        {
            dialogue?.SetSeenState(true);
            Debug.LogError("NEXT_CLICK");
            if (dialogue == null)
            {
                switch (chapter.GetCurrentChapterState())
                {
                    case StoryChapterState.StoryChapterStateType.Intro:
                        NotificationCenter.Instance.ChapterAccepted.Invoke(new ChapterStoryEventArgs(chapter));
                        ReferenceHolder.Get().storyController.OpenChapter(chapter);
                        break;
                    case StoryChapterState.StoryChapterStateType.Thx:
                        StoryNotificationCenter.Instance.story.Update -= Story_Refresh;
                        Exit();
                        CollectChapterReward(chapter, () =>
                        {
                            ReferenceHolder.Get().storyController.FinishChapter(chapter);
                        });

                        break;
                    default:
                        chapter.NextState();
                        break;
                }
            }
            else
            {
                Story_Refresh();
            }
        }
        
        
        /// <summary>
        /// Completion takes precedence over state. Otherwise Intro, InProgress, Claim, Teaser and
        /// Epilogue each map to their own strategy, and any other state, such as Thx, leaves
        /// viewStrategy unassigned.
        /// </summary>
        private void SetSingleChapterDataStrategy(ChapterPanelData chapterPanelData, StoryChapter chapter, bool isChapterCompleted)
        {
            if (isChapterCompleted)
            {
                chapterPanelData.viewStrategy = new FinishedChapterPanelViewStrategy();
            }
            else
            {
                switch (chapter.GetCurrentChapterState())
                {
                    case StoryChapterState.StoryChapterStateType.Intro:
                        chapterPanelData.viewStrategy = new StartChapterPanelViewStrategy();
                        break;
                    case StoryChapterState.StoryChapterStateType.InProgress:
                        chapterPanelData.viewStrategy = new IncomletedTasksChapterPanelViewStrategy();
                        break;
                    case StoryChapterState.StoryChapterStateType.Claim:
                        chapterPanelData.viewStrategy = new CompletedTasksChapterPanelViewStrategy();
                        break;
                    case StoryChapterState.StoryChapterStateType.Teaser:
                        chapterPanelData.viewStrategy = new RequirementsChapterPanelViewStrategy();
                        break;
                    case StoryChapterState.StoryChapterStateType.Epilogue:
                        chapterPanelData.viewStrategy = new FinishedChapterPanelViewStrategy();
                        break;
                    default:
                        break;
                }
            }
        }

        
        /// <summary>
        /// Adds the panel and then fetches it back as the last view of the scroll, so the panel for
        /// this chapter has to be the newest view; if that view is not a ChapterPanelController,
        /// nothing more is added. Completed chapters and Epilogue show the intro conversation, the
        /// tasks and the thank-you conversation; Teaser shows level and prerequisite requirements;
        /// InProgress and Claim show the intro conversation and tasks. Other states keep only the
        /// bare panel.
        /// </summary>
        private void SetSingleChapterData(ChapterPanelData chapterPanelData, StoryChapter storyChapter, bool isChapterCompleted)
        {
            questScreenController.GetChapterPanelsScrollManager().AddView(chapterPanelData);

            var chapterPanelController = GetLastChapterViewElement();

            if (chapterPanelController != null)
            {
                if (isChapterCompleted)
                {
                    AddSingleChapterDialoguesView(chapterPanelController.GetBacklogBubblesScrollPanelManager(),
                        storyChapter, StoryChapterState.StoryChapterStateType.Intro);
                    AddSingleChapterTasksView(chapterPanelController, storyChapter);
                    AddSingleChapterDialoguesView(chapterPanelController.GetThxBacklogBubblesScrollPanelManager(),
                        storyChapter, StoryChapterState.StoryChapterStateType.Thx);
                }
                else
                {
                    switch (storyChapter.GetCurrentChapterState())
                    {
                        case StoryChapterState.StoryChapterStateType.Teaser:
                            AddSingleChapterLevelRequirementsView(chapterPanelController, storyChapter);
                            AddSingleChapterCompleteRequiementsView(chapterPanelController, storyChapter);
                            break;
                        case StoryChapterState.StoryChapterStateType.Claim:
                        case StoryChapterState.StoryChapterStateType.InProgress:
                            AddSingleChapterDialoguesView(chapterPanelController.GetBacklogBubblesScrollPanelManager(),
                                storyChapter, StoryChapterState.StoryChapterStateType.Intro);
                            AddSingleChapterTasksView(chapterPanelController, storyChapter);
                            break;
                        case StoryChapterState.StoryChapterStateType.Epilogue:
                            AddSingleChapterDialoguesView(chapterPanelController.GetBacklogBubblesScrollPanelManager(),
                                storyChapter, StoryChapterState.StoryChapterStateType.Intro);
                            AddSingleChapterTasksView(chapterPanelController, storyChapter);
                            AddSingleChapterDialoguesView(chapterPanelController.GetThxBacklogBubblesScrollPanelManager(),
                                storyChapter, StoryChapterState.StoryChapterStateType.Thx);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        private void AddSingleChapterLevelRequirementsView(ChapterPanelController chapterPanelController,
            StoryChapter storyChapter)
        {
            QuestsRequirementPanelData requirementPanelData = new QuestsRequirementPanelData();
            // Example: at level 7 with MinLevel 10, the row uses the basic strategy and the
            // required-level text formatted with 10; at level 10 or above it uses the completed
            // strategy and its text.
            if (GameState.Get().actualLevel < storyChapter.MinLevel)
            {
                requirementPanelData.viewStrategy = new BasicQuestsRequirementPanelViewStrategy();
                requirementPanelData.taskTitle = string.Format(ScriptLocalization.Get("CHAPTERS/REQUIRED_LEVEL_FOR_CHAPTER"),
                    storyChapter.MinLevel);
            }
            else
            {
                requirementPanelData.viewStrategy = new CompletedQuestsRequirementPanelViewStrategy();
                requirementPanelData.taskTitle = string.Format(ScriptLocalization.Get("CHAPTERS/HAS_REQUIRED_LEVEL_FOR_CHAPTER"),
                    storyChapter.MinLevel);
            }

            requirementPanelData.facilityIconSprite =
                HospitalDataHolder.Instance.GetGfxRoomSymbol(storyChapter.ChapterCharacterTag);
            chapterPanelController.GetRequirementsScrollPanelManager().AddView(requirementPanelData);
        }

        /// <summary>
        /// Adds one requirement row per ancestor chapter, found by ID across all groups. index
        /// counts 1-based positions within the group being scanned. The scan stops as soon as every
        /// ancestor has a row, checked after each node, and an ancestor found in no group gets no
        /// row.
        /// </summary>
        private void AddSingleChapterCompleteRequiementsView(ChapterPanelController chapterPanelController,
            StoryChapter storyChapter)
        {
            List<StoryChapter> storyChapterAncestors = storyChapter.ChapterAncestors;
            int ancestorCount = 0;
            if (storyChapterAncestors != null && storyChapterAncestors.Count > 0)
            {
                for (int i = 0; i < sortedChapters.Count; i++)
                {
                    LinkedListNode<StoryChapter> chapterNode = sortedChapters[i].First;
                    int index = 1;
                    while (chapterNode != null)
                    {
                        for (int j = 0; j < storyChapterAncestors.Count; j++)
                        {
                            if (chapterNode.Value.ID == storyChapterAncestors[j].ID)
                            {
                                // A completed ancestor is labelled with the story controller's
                                // chapter number and an open one with its position in its group;
                                // both include that character's story title. For example, an
                                // unfinished second chapter of a group formats the
                                // completion-required text with 2.
                                bool isChapterCompleted =
                                    ReferenceHolder.Get().storyController.IsChapterCodeNameCompleted(
                                        storyChapterAncestors[j].Code);
                                QuestsRequirementPanelData requirementPanelData = new QuestsRequirementPanelData();
                                if (isChapterCompleted)
                                {
                                    requirementPanelData.viewStrategy =
                                        new CompletedQuestsRequirementPanelViewStrategy();
                                    var chapterNumber =
                                        ReferenceHolder.Get().storyController.GetChapterNumber(
                                            storyChapterAncestors[j].Code);
                                    requirementPanelData.taskTitle = string.Format(
                                        ScriptLocalization.Get(
                                            "CHAPTERS/CHAPTER_COMPLETED"),
                                        chapterNumber,
                                        ScriptLocalization.Get(ResourcesHolder.Get().storyCharactersDatabase
                                            .GetStoryCharacterInfo(chapterNode.Value.ChapterCharacterTag).StoryTitle));
                                }
                                else
                                {
                                    requirementPanelData.viewStrategy = new BasicQuestsRequirementPanelViewStrategy();
                                    requirementPanelData.taskTitle = string.Format(
                                        ScriptLocalization.Get(
                                            "CHAPTERS/REQUIRED_CHAPTER_COMPLETION_FOR_CHAPTER"),
                                        index, ScriptLocalization.Get(ResourcesHolder.Get().storyCharactersDatabase
                                            .GetStoryCharacterInfo(chapterNode.Value.ChapterCharacterTag).StoryTitle));
                                }

                                // The icon uses the character of the chapter being displayed, not
                                // the ancestor's character.
                                requirementPanelData.facilityIconSprite =
                                    HospitalDataHolder.Instance.GetGfxRoomSymbol(storyChapter.ChapterCharacterTag);
                                chapterPanelController.GetRequirementsScrollPanelManager()
                                    .AddView(requirementPanelData);
                                ancestorCount++;
                            }
                        }

                        chapterNode = chapterNode.Next;
                        index++;
                        if (ancestorCount == storyChapterAncestors.Count)
                        {
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds a conversation as bubbles: for each dialogue of the given state, one staff
        /// bubble with the question, followed by one player bubble per answer except DECLINE
        /// answers. Character names are substituted the same way as in the live talk view.
        /// </summary>
        private void AddSingleChapterDialoguesView(
            BacklogBubblesScrollPanelManager backlogBubblesScrollPanelManager,
            StoryChapter storyChapter, StoryChapterState.StoryChapterStateType dialogueChapterState)
        {
            List<StoryChapterDialogue> chapterDialogues = storyChapter.GetDialogues(dialogueChapterState);
            if (chapterDialogues != null && chapterDialogues.Count > 0)
            {
                for (int i = 0; i < chapterDialogues.Count; i++)
                {
                    BacklogBubbleData backlogBubbleData = new BacklogBubbleData
                    {
                        speechText = ReplaceStoryCharacterName(chapterDialogues[i].Question),
                        viewStrategy = new BacklogStaffBubbleViewStrategy()
                    };
                    backlogBubblesScrollPanelManager.AddView(backlogBubbleData);
                    foreach (var actualAnswer in chapterDialogues[i].Answers)
                    {
                        if (actualAnswer.Action != StoryChapterDialogueAnswer.ChapterDialogueAnswerType.DECLINE)
                        {
                            BacklogBubbleData backlogBubbleDataPlayer = new BacklogBubbleData
                            {
                                speechText = ReplaceStoryCharacterName(actualAnswer.Answer),
                                viewStrategy = new BacklogPlayerBubbleViewStrategy()
                            };
                            backlogBubblesScrollPanelManager.AddView(backlogBubbleDataPlayer);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the last chapter panel's task list. Unlike the list in the talk view, incomplete
        /// non-tutorial tasks can get action buttons here: DONATE and FILL items go to
        /// SetDonateTaskView and SetFillTaskView, and other action types get no button.
        /// </summary>
        private void AddSingleChapterTasksView(ChapterPanelController chapterPanelController,
            StoryChapter storyChapter)
        {
            var quests = storyChapter.GetStoryQuests();
            if (quests != null && quests.Count > 0)
            {
                for (int i = 0; i < quests.Count; i++)
                {
                    if (!quests[i].Completed)
                    {
                        Sprite taskIconSprite = quests[i].GeTaskSprite();
                        QuestsTaskPanelData taskData = new QuestsTaskPanelData
                        {
                            taskTitle = quests[i].Title,
                            taskIcon = taskIconSprite,
                            iconType = taskIconSprite != null
                                ? QuestTaskIconController.IconType.sprite
                                : QuestTaskIconController.IconType.none,
                            requiredAmount = quests[i].GetTaskGoal(),
                            currentAmount = quests[i].GetTaskProgress()
                        };
                        
                        bool isTutorial = TutorialValues_MBF.IsTutorialButtonInChapterTaskActive(storyChapter.Code, i);
                        if (isTutorial)
                        {
                            int questIndex = i;
                            // taskData is captured by reference, so the amounts passed to the
                            // tutorial are read when the button is clicked.
                            taskData.onTutorialButtonClick = () =>
                            {
                                storyChapter.SetDialogueMode(false);
                                storyChapter.RefreshCurrentState();
                                Exit();
                                TutorialValues_MBF.OnChapterTaskTutorialButtonClicked(storyChapter, questIndex, taskData.currentAmount, taskData.requiredAmount);
                            };
                        }
                        
                        if (isTutorial)
                        {
                            taskData.viewStrategy = new ButtonQuestsTaskPanelViewStrategy();
                        }
                        else
                        {
                            switch (quests[i].GetActionType())
                            {
                                case StoryAction.StoryActionType.DONATE:
                                    StoryActionItem item = quests[i].GetActionItem();
                                    // Donate tasks set currentAmount to -1 before the view is
                                    // chosen. When the item is null, no strategy is assigned here,
                                    // and the same holds for FILL.
                                    taskData.currentAmount = -1;
                                    if (item != null)
                                    {
                                        if (!SetDonateTaskView(taskData, item, quests[i].GetTaskGoal()))
                                        {
                                            taskData.viewStrategy = new NoButtonTaskPanelViewStrategy();
                                        }
                                    }
                                    break;
                                case StoryAction.StoryActionType.FILL:
                                    StoryActionItem itemFill = quests[i].GetActionItem();
                                    if (itemFill != null)
                                    {
                                        if (!SetFillTaskView(taskData, itemFill, quests[i].GetTaskGoal()))
                                        {
                                            taskData.viewStrategy = new NoButtonTaskPanelViewStrategy();
                                        }
                                    }
                                    break;
                                default:
                                    taskData.viewStrategy = new NoButtonTaskPanelViewStrategy();
                                    break;
                            }   
                        }
                            
                        chapterPanelController.GetTasksScrollPanelManager().AddView(taskData);
                    }
                    else
                    {
                        QuestsTaskPanelData taskData = new QuestsTaskPanelData
                        {
                            taskTitle = quests[i].Title,
                        };
                        taskData.viewStrategy = new CompletedQuestsTaskPanelViewStrategy();
                        chapterPanelController.GetTasksScrollPanelManager().AddView(taskData);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true and wires a panel button for resource items and currency sources, or
        /// returns false for any other item type so that the caller falls back to a buttonless
        /// view. Each click checks the player's stock again, so the outcome depends on the amounts
        /// held at click time.
        /// </summary>
        private bool SetDonateTaskView(QuestsTaskPanelData taskData, StoryActionItem item, int goal)
        {
            int cachedGoal = goal;
            if (item.ItemType == StoryActionItem.StoryActionItemType.RESOURCE_ITEM_CODE)
            {
                MedicineRef resourceToDonate = ((StoryActionItemResourceItem) item).Item;
                taskData.viewStrategy = new ButtonQuestsTaskPanelViewStrategy();
                taskData.onPanelButtonClick = () =>
                {
                    int mGoal = cachedGoal;
                    // UseResourceToDonate calls exactly one of the two callbacks. With enough
                    // stock, the goal amount goes through GetCure and the donate item event is
                    // raised. When stock is short, NotEnoughResourcesPopup opens with the missing
                    // amounts and receives a callback that makes the same GetCure call and raises
                    // the same event.
                    UseResourceToDonate(ResourcesHolder.Get().GetMedicineInfos(resourceToDonate), mGoal,
                        (available) =>
                        {
                            GameState.Get().GetCure(resourceToDonate, mGoal,
                                EconomySource.StoryDonate);
                            StoryNotificationCenter.Instance.donateItemActionEvent.Invoke
                                (new ActionEventItemArgs(StoryAction.StoryActionType.DONATE,
                                    StoryAction.StoryActionSubject.RESOURCE, resourceToDonate, mGoal));
                        },
                        (missing) =>
                        {
                            var controller = UIManager.onGetPanelReference(
                                    UiPanel.NotEnoughResourcesPopup)
                                .GetComponent<MireTra.NotEnoughResourcesInitializer>();
                            controller.Open(missing, true, () =>
                                {
                                    GameState.Get().GetCure(resourceToDonate, mGoal,
                                        EconomySource.StoryDonate);
                                    StoryNotificationCenter.Instance.donateItemActionEvent.Invoke
                                        (new ActionEventItemArgs(StoryAction.StoryActionType.DONATE,
                                            StoryAction.StoryActionSubject.RESOURCE, resourceToDonate, mGoal));
                                    
                                },
                                null,
                                () =>
                                {
                                },
                                1f, false);
                            UIManager.onShowPanel(UiPanel.NotEnoughResourcesPopup);
                        });
                };
                return true;
            }

            if (item.ItemType == StoryActionItem.StoryActionItemType.CURRENCY_SOURCE)
            {
                taskData.viewStrategy = new ButtonQuestsTaskPanelViewStrategy();
                taskData.onPanelButtonClick = () =>
                {
                    int mGoal = cachedGoal;
                    // The tag ANY_COIN_SOURCE pays with coins. Any other currency tag pays with
                    // diamonds, and the event sent carries that tag.
                    if (string.Equals(item.Tag, "ANY_COIN_SOURCE"))
                    {
                        // Example: a goal of 500 with 320 coins builds a MissingCoin of 180 and
                        // opens NotEnoughResourcesPopup instead of donating.
                        if (GameState.Get().CoinAmount >= mGoal)
                        {
                            GameState.Get().RemoveCoins(mGoal, EconomySource.StoryDonate, true);
                            StoryNotificationCenter.Instance.donateCurrencyActionEvent.Invoke
                                (new ActionEventTagArgs(StoryAction.StoryActionType.DONATE, 
                                    StoryAction.StoryActionSubject.CURRENCY,
                                    mGoal, "ANY_COIN_SOURCE"));
                        }
                        else
                        {
                            List<IMissingResource> missing = new List<IMissingResource>();
                            missing.Add(new MissingCoin(mGoal - GameState.Get().CoinAmount,
                                MissingResoucesCategory.QuestDonation.ToString(), string.Empty));
                            var controller = UIManager.onGetPanelReference(
                                    UiPanel.NotEnoughResourcesPopup)
                                .GetComponent<MireTra.NotEnoughResourcesInitializer>();
                            controller.Open(missing, false, () =>
                                {
                                },
                                null,
                                null,
                                1f, false);
                            UIManager.onShowPanel(UiPanel.NotEnoughResourcesPopup);
                        }
                    }
                    else if (GameState.Get().DiamondAmount >= mGoal)
                    {
                        // With enough diamonds the goal is removed and the event carries the
                        // item's own tag; with too few, the IAP shop opens on its diamond section
                        // after the analytics funnel is set, and nothing is donated.
                        GameState.Get().RemoveDiamonds(mGoal, EconomySource.StoryDonate, true);
                        StoryNotificationCenter.Instance.donateCurrencyActionEvent.Invoke
                            (new ActionEventTagArgs(StoryAction.StoryActionType.DONATE, 
                                StoryAction.StoryActionSubject.CURRENCY,
                                mGoal, item.Tag));
                    }
                    else
                    {
                        AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.MissingDiamonds;
                        UIManager.onGetPanelReference(UiPanel.IAPShopPopup)
                            .GetComponent<IAPShopUI>().Open(IAPShopSection.sectionDiamonds, () =>
                            {
                            }, true);
                        UIManager.onShowPanel(UiPanel.IAPShopPopup);
                    }
                };
                return true;
            }

            return false;
        }


        /// <summary>
        /// Only story name-tag items get a button, which opens the character name popup initialised
        /// with the item's tag; any other item type returns false.
        /// </summary>
        private bool SetFillTaskView(QuestsTaskPanelData taskData, StoryActionItem item, int goal)
        {
            if (item.ItemType == StoryActionItem.StoryActionItemType.STORY_NAME_TAG)
            {
                taskData.viewStrategy = new ButtonQuestsTaskPanelViewStrategy();
                taskData.onPanelButtonClick = () =>
                {
                    var controller = UIManager.onGetPanelReference(
                            UiPanel.StoryCharacterNamePopup)
                        .GetComponent<CharacterNamePopupInitializer>();
                    controller.Initialize(item.Tag);
                    UIManager.onShowPanel(UiPanel.StoryCharacterNamePopup);
                };
                return true;
            }

            return false;
        }

        /// <summary>
        /// Opens the box-opening popup with the chapter's reward. The callback passed to GetReward
        /// raises ChapterRewardCollected and then runs onSaveAction, so the chapter is finished
        /// only when that callback fires; a null onSaveAction is skipped.
        /// </summary>
        private void CollectChapterReward(StoryChapter chapter, Action onSaveAction)
        {
            var boxOpeningUI = UIManager.onGetPanelReference(UiPanel.OpenBoxPopupNew).GetComponent<BoxOpeningScreenInitializer>();
            boxOpeningUI.Open(chapter.GetReward(() =>
            {
                NotificationCenter.Instance.ChapterRewardCollected.Invoke(new ChapterStoryEventArgs(chapter));
                onSaveAction?.Invoke();
            }));
            UIManager.onShowPanel(UiPanel.OpenBoxPopupNew);
        }

        /// <summary>
        /// Returns the first chapter of the group that is in dialogue mode and either has dialogues
        /// for its current state or is InProgress, which has its confirm view even without
        /// dialogues. Returns null for a null or empty list, or when no chapter qualifies.
        /// </summary>
        private StoryChapter GetOpenDialogueChapterFromLinkedList(LinkedList<StoryChapter> chapters)
        {
            if (chapters != null && chapters.Count > 0)
            {
                for (LinkedListNode<StoryChapter> chapterNode = chapters.First;
                    chapterNode != null;
                    chapterNode = chapterNode.Next)
                {
                    if (chapterNode.Value.HasDialogueModeActive)
                    {
                        if(chapterNode.Value.HasDialoguesInCurrentChapterState()
                           || chapterNode.Value.GetCurrentChapterState() == StoryChapterState.StoryChapterStateType.InProgress)
                        {
                            return chapterNode.Value;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Scans in order and returns the first chapter that the story controller reports as opened
        /// or that is in Intro, setting LastChapterID to its 1-based position; a match on the third
        /// node gives 3. With no match, or a null or empty list, it returns null and LastChapterID
        /// is 1, because disableCount is never changed.
        /// </summary>
        private StoryChapter GetActiveChapterFromLinkedList(LinkedList<StoryChapter> chapters, out int LastChapterID)
        {
            int enableCount = 1;
            int disableCount = 1;
            if (chapters != null && chapters.Count > 0)
            {
                for (LinkedListNode<StoryChapter> chapterNode = chapters.First;
                    chapterNode != null;
                    chapterNode = chapterNode.Next)
                {
                    StoryChapterState.StoryChapterStateType currentState = chapterNode.Value.GetCurrentChapterState();
                    if (ReferenceHolder.Get().storyController.IsChapterCodeNameOpened(chapterNode.Value.Code)
                        || (currentState == StoryChapterState.StoryChapterStateType.Intro))
                    {
                        LastChapterID = enableCount;
                        return chapterNode.Value;
                    }
                    else
                    {
                        enableCount++;
                    }
                }
            }
            LastChapterID = disableCount;
            return null;
        }

        /// <summary>
        /// Reads the view at the last position of the chapter scroll and returns it only when it is
        /// a ChapterPanelController, otherwise null.
        /// </summary>
        private ChapterPanelController GetLastChapterViewElement()
        {
            var lastElement = questScreenController.GetChapterPanelsScrollManager()
                .GetView(questScreenController.GetChapterPanelsScrollManager().GetViewSize() - 1);
            if (lastElement != null &&
                lastElement is ChapterPanelController)
            {
                return (ChapterPanelController) lastElement;
            }
            
            return null;
        }

        /// <summary>
        /// Callback shape for UseResourceToDonate's two outcomes; both receive a list of
        /// IMissingResource entries.
        /// </summary>
        private delegate void ActionResourceUse(List<IMissingResource> resources);

        /// <summary>
        /// Compares the requested amount with the owned count and calls exactly one callback.
        /// Example: a goal of 5 with 3 owned puts a MissingMedicine of 2 in the missing list and
        /// calls onResourceMissing; with 8 owned, the available entry carries the full 8, not the
        /// goal, and onResourceAvailable runs.
        /// </summary>
        void UseResourceToDonate(MedicineDatabaseEntry med, int amount,
            ActionResourceUse onResourceAvailable,
            ActionResourceUse onResourceMissing)
        {
            int goal, current;
            List<IMissingResource> missing = new List<IMissingResource>();
            List<IMissingResource> available = new List<IMissingResource>();
            goal = amount;
            current = GameState.Get().GetCureCount(med.GetMedicineRef());
            if (goal > current)
            {
                missing.Add(new MissingMedicine(med, goal - current,
                    MissingResoucesCategory.QuestDonation.ToString(),
                    string.Empty
                ));
            }
            else
            {
                available.Add(new MissingMedicine(med, current,
                    MissingResoucesCategory.QuestDonation.ToString(),
                    string.Empty
                ));
            }

            if (missing.Count > 0)
            {
                onResourceMissing(missing);
            }
            else
            {
                onResourceAvailable(available);
            }
        }

        void DestroyCharacter()
        {

        }
        
        /// <summary>
        /// Substitutes saved character names into story text by replacing each key with its value
        /// in the collection's order, so later pairs also see text produced by earlier ones. The
        /// text is returned unchanged when no names are saved.
        /// </summary>
        private string ReplaceStoryCharacterName(string text)
        {
            var characterNames = ReferenceHolder.Get().storyController.GetAllSavedCharacterNames();
            if (characterNames != null && characterNames.Count > 0)
            {
                foreach (var actualCharacterPair in characterNames)
                {
                    text = text.Replace(actualCharacterPair.Key, actualCharacterPair.Value);
                }
            }

            return text;
        }

        /// <summary>
        /// The delay grows linearly with the button's position. Example: a delay of 0.5 and an
        /// interval of 0.2 give 0.5, 0.7 and 0.9 for buttons 0, 1 and 2.
        /// </summary>
        private float GetAnswerButtonShowDelay(int buttonId)
        {
            float showDelay = showAnswerButtonsDelay.Value;
            showDelay += (buttonId * showAnswerButtonsInterval.Value);
            return showDelay;
        }
    }
}
