/*
 * Builds the story popup, which shows a row of character portraits and a scroll of chapter panels
 * for the selected character. The chapter lists come from the story controller and are held in
 * sortedChapters; selectedIndex points into it and matches the portrait order. InitializeUI fills
 * the portraits, subscribes to story updates, opens the popup and builds the selected character's
 * chapter panels. If that character has a chapter with an open dialogue, the popup exits and the
 * dialogue popup is shown instead. Each chapter panel gets dialogue bubbles, requirement rows or
 * task rows by chapter state, and donate or fill buttons on tasks act on the game state directly.
 */
using Hospital;
using Hospital.Story;
using Hospital.Story.Actions;
using Hospital.Story.Actions.Items;
using Hospital.Story.Dialogue;
using Hospital.Story.States;
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Hospital.Story.Actions.StoryAction;
using StoryChapterTag = Hospital.Story.StoryCharacter.StoryCharacterTag;
using StoryChapterStateType = Hospital.Story.States.StoryChapterState.StoryChapterStateType;

namespace MyBeautyFactory
{
    /// <summary>
    /// Story popup initializer that turns sorted story chapters into portrait and chapter-panel
    /// views and wires their buttons to game-state changes.
    /// </summary>
    public class StoryPopupInitializer : UIInitializer
    {
        /// <summary>
        /// Localization key for the locked-portrait message; its text is formatted with the unlock
        /// level.
        /// </summary>
        private const string UNLOCK_AT_LEVEL = "UNLOCKS_AT_LEVEL";
        /// <summary>
        /// Localization key for the message shown when the level is reached but the character's
        /// room is still missing.
        /// </summary>
        private const string MISSING_TREATMENT = "CC_MISSING_TREATMENT";

        /// <summary>
        /// View controller that owns both scrolls (portraits and chapter panels) and the
        /// chapter-panel visibility switches.
        /// </summary>
        [SerializeField] private StoryPopupController storyPopupController;

        /// <summary>
        /// One linked list of chapters per portrait, in portrait order. The first node of each list
        /// supplies that portrait's character tag, and the node order gives the 1-based chapter
        /// numbers shown to the player.
        /// </summary>
        private List<LinkedList<StoryChapter>> sortedChapters;

        /// <summary>
        /// Index into sortedChapters of the portrait whose chapters are shown. It is updated on
        /// portrait clicks and read again by Story_Refresh.
        /// </summary>
        public int selectedIndex;
        
        /// <summary>
        /// Set when a portrait click starts a rebuild and cleared at the end of either
        /// InitChapterPanelScreen overload. While it is set, further portrait clicks are ignored.
        /// </summary>
        private bool isPortraitClick;

        /// <summary>
        /// Character shown by the previous InitChaptersScroll call. Comparing it with the new
        /// character decides whether the large avatar is reset.
        /// </summary>
        StoryChapterTag currentCharacterTag;

        /// <summary>
        /// Callback type used by UseResourceToDonate for the available or missing medicine list.
        /// </summary>
        delegate void ActionResourceUse(List<IMissingResource> resources);

        /// <summary>
        /// selectedID is an index into sortedChapters, not a chapter ID. If the story controller
        /// has no chapters, the popup stays closed and no update handler is left subscribed.
        /// </summary>
        public void InitializeUI(int selectedID = 0)
        {
            this.isPortraitClick = false;
            this.selectedIndex = selectedID;
            // Clears the portrait scroll so that calling InitializeUI again does not stack a
            // second set of portraits.
            ClearData();
            // Removing the handler before any adding keeps it from being registered twice when
            // InitializeUI runs again.
            StoryNotificationCenter.Instance.story.Update -= this.Story_Refresh;
            if (InitPortraitsScrollData(selectedID))
            {
                StoryNotificationCenter.Instance.story.Update += this.Story_Refresh;
                // Opened first: when the selected character has an open dialogue chapter, this
                // calls Exit, which closes the popup again before the dialogue popup is shown.
                Open();
                // Uses the field rather than the parameter; the two hold the same value at this
                // point.
                InitChapterPanelScreen(selectedIndex);
            }            
        }

        /// <summary>
        /// Closes the popup: drops the story-update subscription, asks for a badge refresh and
        /// closes the panel. The chapter and tutorial buttons call it before handing control to
        /// another popup.
        /// </summary>
        public override void Exit()
        {
            // Without this, story updates would keep rebuilding views of a closed popup.
            StoryNotificationCenter.Instance.story.Update -= this.Story_Refresh;
            BadgeNotificationCenter.onBadgeRefreshDemand();
            UIManager.onClosePanel(UiPanel.StoryPopup);
        }

        /// <summary>
        /// Unsubscribes here as well, because the story notification center outlives this component
        /// and would otherwise keep calling into a destroyed object.
        /// </summary>
        private void OnDestroy()
        {
            StoryNotificationCenter.Instance.story.Update -= this.Story_Refresh;
        }

        /// <summary>
        /// Handler for story updates. With a chapter it only acts if that chapter's dialogue should
        /// open or the selected character has no open dialogue. With null it rebuilds the whole
        /// chapter panel for the selected portrait.
        /// </summary>
        void Story_Refresh(StoryChapter chapter = null)
		{
            if (chapter != null)
            {
                InitChapterPanelScreen(chapter);
            }
            else
            {
                InitChapterPanelScreen(selectedIndex);
            }

		}

        /// <summary>
        /// Returns the first portrait view whose character tag matches, skipping the view at
        /// position characterIndex. The default -1 skips nothing. Example: if portraits 0 and 2
        /// share the tag and characterIndex is 0, portrait 2 is returned. Returns null when nothing
        /// matches.
        /// </summary>
        public GameObject GetCharacter(StoryChapterTag Tag, int characterIndex = -1)
        {
            var items = storyPopupController.GetStaffPortraitsScrollPanel().GetViews();
            int i = 0;

            foreach (var item in items)
            {
                // Position i counts every view, matching or not, so characterIndex refers to the
                // portrait's place in the scroll.
                if (i != characterIndex && item.data.ChapterCharacterTag == Tag)
                {
                    return ((Component)item).gameObject;
                }
                i++;
            }

            return null;
        }

        /// <summary>
        /// Returns the task row at zero-based position taskIndex in the last chapter panel added,
        /// or null when the index is past the end. Rows are in the order AddSingleChapterTasksView
        /// added them.
        /// </summary>
        public GameObject GetTaskPanel(int taskIndex)
        {
            var chapterPanelController = GetLastChapterViewElement();
            var items = chapterPanelController.GetTasksScrollPanelManager().GetViews();
            int i = 0;

            foreach (var item in items)
            {
                if (taskIndex == i)
                {
                    return ((Component)item).gameObject;
                }
                i++;
            }
            return null;
        }

        /// <summary>
        /// Finds the task row whose data has the same hash code as data. The donate callbacks pass
        /// the same QuestsTaskPanelData instance they built for the row, so they can re-initialize
        /// it with a new view strategy. Returns null when no row matches.
        /// </summary>
        public SmartUI.IItemViewHolder<QuestsTaskPanelData, QuestsTaskPanelUI> GetTaskController(QuestsTaskPanelData data)
        {
            var chapterPanelController = GetLastChapterViewElement();
            var items = chapterPanelController.GetTasksScrollPanelManager().GetViews();

            foreach (var item in items)
            {
                if (data.GetHashCode() == item.data.GetHashCode())
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Only the portrait scroll is cleared here; the chapter-panel scroll is cleared by the
        /// panel builders.
        /// </summary>
        private void ClearData()
        {
            storyPopupController.GetStaffPortraitsScrollPanel().ClearScroll();
        }

        /// <summary>
        /// Fills the portrait scroll with one portrait per chapter list and returns false if there
        /// are none. For each list it finds the active chapter, derives a badge and per-task
        /// badges, and attaches a click handler. After the loop it raises the intro-shown
        /// notification for the first chapter of the selected list.
        /// </summary>
        private bool InitPortraitsScrollData(int selectedID)
        {
            var staffPortraitData = new StaffPortraitData();
            // Replaces the cached lists on every call, so all later index lookups use this
            // snapshot until the next InitializeUI.
            sortedChapters = ReferenceHolder.Get().storyController.GetSortedChapters();
            StoryChapter cachedStoryChapter = null;

            if (sortedChapters != null && sortedChapters.Count > 0)
            {
                for (int i = 0; i < sortedChapters.Count; i++)
                {
                    // A per-iteration copy of the loop index. The click lambda captures this copy,
                    // so each portrait keeps its own index; capturing i would give every portrait
                    // the value after the loop.
                    int cachedIndex = i;
                    List<TaskBadgeData> taskBadgesData = new List<TaskBadgeData>();
                    // Overwritten by the out parameter: the 1-based position of the active
                    // chapter, or 1 when there is none.
                    int lastChapterID = 1;

                    // The active chapter is the first one in the list that the story controller
                    // reports as opened, or that is in the Intro state.
                    StoryChapter storyChapter = GetActiveChapterFromLinkedList(sortedChapters[cachedIndex], out lastChapterID);

                    // Stays locked when the list has no active chapter.
                    ChapterIndicatorController.BadgeType chapterBadgeType = ChapterIndicatorController.BadgeType.locked;
                    // Character info, room existence and room info all come from the first
                    // chapter's character tag, since every chapter in a list is treated as
                    // belonging to one character.
                    StoryCharacterInfo chapterCharacterInfo = ResourcesHolder.Get().storyCharactersDatabase.GetStoryCharacterInfo(sortedChapters[cachedIndex].First.Value.ChapterCharacterTag);
                    var isDiagRoomAvailable = HospitalDataHolder.Instance.isDiagRoomExist(sortedChapters[cachedIndex].First.Value.ChapterCharacterTag);

                    // Used only for the unlock-level message. With no room info, unlockLevel stays
                    // 0.
                    DiagnosticRoomInfo diagRoom = HospitalAreasMapController.Map.drawerDatabase.GetDiagRoomWithCharacterTag(sortedChapters[cachedIndex].First.Value.ChapterCharacterTag);
                    int unlockLevel = 0;
                    string shopName = string.Empty;

                    if (diagRoom != null)
                    {
                        unlockLevel = diagRoom.unlockLVL;
                        shopName = diagRoom.ShopTitle;
                    }

                    if (storyChapter != null)
                    {
                        var storyQuests = storyChapter.GetStoryQuests();
                        if (storyQuests != null && storyQuests.Count > 0)
                        {
                            // Becomes true as soon as any quest is not completed.
                            bool hasActiveTasks = false;

                            // An Intro chapter gets no task badges. It shows as in progress only
                            // if its room exists, otherwise it stays locked.
                            if (storyChapter.GetCurrentChapterState() == StoryChapterStateType.Intro)
                            {
                                if (isDiagRoomAvailable)
                                    chapterBadgeType = ChapterIndicatorController.BadgeType.inProgress;
                            }
                            else
                            {

                                // One task badge per quest, with current and required progress.
                                // Example: 3 quests with 2 completed gives 3 badges and an
                                // inProgress badge; with all 3 completed the badge is win.
                                for (int j = 0; j < storyQuests.Count; j++)
                                {
                                    TaskBadgeData taskBadgeData = new TaskBadgeData();
                                    taskBadgeData.currentProgress = storyQuests[j].GetTaskProgress();
                                    taskBadgeData.requiredProgress = storyQuests[j].GetTaskGoal();
                                    taskBadgeData.storyAction = storyQuests[j].GetStoryAction();

                                    taskBadgesData.Add(taskBadgeData);

                                    if (!storyQuests[j].Completed)
                                    {
                                        hasActiveTasks = true;
                                    }
                                }

                                chapterBadgeType = hasActiveTasks ? ChapterIndicatorController.BadgeType.inProgress : ChapterIndicatorController.BadgeType.win;

                            }

                        }
                        else
                        {
                            // A chapter without quests is in progress only in Intro with its room
                            // built; any other state shows as locked.
                            if (storyChapter.GetCurrentChapterState() == StoryChapterStateType.Intro)
                            {
                                if (isDiagRoomAvailable)
                                    chapterBadgeType = ChapterIndicatorController.BadgeType.inProgress;
                            }
                            else
                                chapterBadgeType = ChapterIndicatorController.BadgeType.locked;
                        }
                    }

                    // The portrait is masked when the character's room is missing, but it stays
                    // interactable so that a click can explain why it is locked.
                    var staffItemData = new StaffPortraitData
                    {
                        avatarPrefab = chapterCharacterInfo.AvatarPrab,
                        avatarData = new StaffAvatarData
                        {
                            bgType = isDiagRoomAvailable ? MireTra.StaffAvatarUI.BgType.active : MireTra.StaffAvatarUI.BgType.inactiveMask
                        },
                        chapterNo = lastChapterID,
                        taskBadgesData = taskBadgesData,
                        chapterBadgeType = chapterBadgeType,
                        onClickAction = () =>
                        {
                            // Clicks are ignored while another portrait click is being handled,
                            // and on the portrait already selected.
                            if (isPortraitClick == false && selectedIndex != cachedIndex)
                            {
                                if (isDiagRoomAvailable)
                                {
                                    // The flag is set before the rebuild and
                                    // InitChapterPanelScreen clears it at its end.
                                    this.isPortraitClick = true;
                                    this.selectedIndex = cachedIndex;
                                    InitChapterPanelScreen(cachedIndex);
                                }
                                else
                                {
                                    // Example: with unlockLevel 12 and player level 9, the level
                                    // message is shown with 12. With no room info, unlockLevel is
                                    // 0, so for any non-negative level the missing-treatment
                                    // message is shown.
                                    if (GameState.Get().actualLevel < unlockLevel)
                                    {
                                        MessageController.instance.ShowMessage(string.Format(ScriptLocalization.Get(UNLOCK_AT_LEVEL), unlockLevel));
                                    }
                                    else
                                    {
                                        MessageController.instance.ShowMessage(ScriptLocalization.Get(MISSING_TREATMENT));
                                    }
                                }
                            }
                        },
                        isInteractable = true,
                        ChapterCharacterTag = chapterCharacterInfo.Tag
                    };

                    // Remembers the first chapter of the selected list; after all portraits exist
                    // it is announced as the intro shown.
                    if (i == selectedID)
                    {
                        cachedStoryChapter = sortedChapters[cachedIndex].First.Value;
                    }

                    // Views are added in loop order, so portrait position i matches
                    // sortedChapters[i].
                    storyPopupController.GetStaffPortraitsScrollPanel().AddView(staffItemData);
                }

                // The portrait scroll is made visible only after every portrait has been added.
                storyPopupController.GetStaffPortraitsScrollPanel().SetScrollPanelActive(true);

                if (cachedStoryChapter != null)
                {
                    // Fires even if the chapter is not in Intro; the list's first node is used,
                    // not the active chapter.
                    NotificationCenter.Instance.ChapterIntroShowed.Invoke(new ChapterStoryEventArgs(cachedStoryChapter));
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Rebuilds the chapter panel for the portrait at index. It hides and clears the chapter
        /// scroll and scrolls the portraits so the selection is in view. Then it either fills the
        /// chapter scroll or, when that character has an open dialogue chapter, closes this popup
        /// and opens the dialogue for it.
        /// </summary>
        private void InitChapterPanelScreen(int index)
        {
            this.storyPopupController.GetChapterPanelsScrollManager().SetScrollPanelActive(false);
            this.storyPopupController.GetChapterPanelsScrollManager().ClearScroll();

            // Maps the index to a normalized scroll position counted from the top. Example: with 4
            // lists, index 0 gives 1.0, index 1 gives 0.75 and index 3 gives 0.25. The clamp keeps
            // out-of-range indexes within 0..1.
            float scrollPos = Mathf.Clamp01(1.0f - (float)(index) / (float)sortedChapters.Count);
            this.storyPopupController.GetStaffPortraitsScrollPanel().SetScrollPosition(scrollPos);

            // An out-of-range index leaves the chapter scroll cleared and hidden.
            if (sortedChapters != null && index < sortedChapters.Count)
            {
                // An open dialogue takes priority over the chapter list: the player is sent
                // straight back into that conversation.
                StoryChapter currentActiveChapter = GetOpenDialogueChapterFromLinkedList(sortedChapters[index]);

                if (currentActiveChapter == null)
                {
                    InitChaptersScroll(index);
                }
                else
                {
                    // Exit runs first, so the story popup is closed and unsubscribed before the
                    // dialogue popup is shown.
                    Exit();

                    UIManager.onShowPanel(UiPanel.DialoguePopup);
                    var dialoguePopupInitializer = UIManager.onGetPanelReference(UiPanel.DialoguePopup)
                        .GetComponent<DialoguePopupInitializer>();

                    dialoguePopupInitializer.InitChapterTalk(currentActiveChapter);
                }
            }

            // Clears the click guard in every path, including the dialogue hand-off and an
            // out-of-range index.
            isPortraitClick = false;
        }

        /// <summary>
        /// Refresh for one updated chapter, always based on the selected portrait. The dialogue
        /// popup opens only if the selected character's open dialogue chapter has the same Code as
        /// the updated chapter. If another of that character's chapters holds the open dialogue,
        /// nothing is rebuilt. If none is open, the chapter scroll is rebuilt.
        /// </summary>
        private void InitChapterPanelScreen(StoryChapter chapter)
        {
            if (chapter != null && selectedIndex < sortedChapters.Count)
            {
                StoryChapter currentActiveChapter = GetOpenDialogueChapterFromLinkedList(sortedChapters[selectedIndex]);

                if (currentActiveChapter != null)
                {
                    if (currentActiveChapter.Code == chapter.Code)
                    {
                        Exit();

                        UIManager.onShowPanel(UiPanel.DialoguePopup);
                        var dialoguePopupInitializer = UIManager.onGetPanelReference(UiPanel.DialoguePopup)
                            .GetComponent<DialoguePopupInitializer>();

                        dialoguePopupInitializer.InitChapterTalk(currentActiveChapter);
                    }
                }
                else
                {
                    InitChaptersScroll(selectedIndex);

                }
            }

            isPortraitClick = false;

        }

        /// <summary>
        /// Builds the popup header data for the character of the list at index, then fills the
        /// chapter scroll through the story tab. The toggle callbacks capture index, so later tab
        /// changes keep using this character's list even if selectedIndex changes.
        /// </summary>
        private void InitChaptersScroll(int index)
        {
            storyPopupController.GetChapterPanelsScrollManager().ClearScroll();

            // The header always uses the list's first chapter; only its character tag and
            // character info are needed here.
            StoryChapter activeChapter = sortedChapters[index].First.Value;

            StoryChapterTag chapterCharacterTag = activeChapter.ChapterCharacterTag;
            StoryCharacterInfo characterInfo = ResourcesHolder.Get().storyCharactersDatabase.GetStoryCharacterInfo(chapterCharacterTag);

            StoryPopupData storyPopupData = new StoryPopupData
            {
                viewStrategy = new StoryPopupViewStrategy(),
                onCloseButtonClick = () =>
                {
                    Exit();
                },
                facilityIconSprite = HospitalDataHolder.Instance.GetStoryGfxRoomSymbol(chapterCharacterTag),
                titleTerm = characterInfo.StoryTitle,
                characterAvatar = characterInfo.MainPrab,

                resetAvatar = !(currentCharacterTag == characterInfo.Tag),

                //toggles on change
                onStoryBookmarkToggle = (bool isOn) =>
                {
                    OnStoryBookmarkToggle(isOn, index);
                },
                onBacklogBookmarkToggle = (bool isOn) =>
                {
                    OnBacklogBookmarkToggle(isOn, index);
                }
            };

            OnStoryBookmarkToggle(true, index); // need to be trigger since it's notfired otherwise
            // Updated after resetAvatar has been computed, so the next call compares with this
            // character.
            currentCharacterTag = characterInfo.Tag;


            // Shown before Initialize, and after the story tab has already filled the scroll.
            storyPopupController.GetChapterPanelsScrollManager().SetScrollPanelActive(true);

            storyPopupController.Initialize(storyPopupData);
        }

        /// <summary>
        /// Story tab: shows only the current chapter, which is the first chapter not yet in
        /// Epilogue. Off events are ignored, so only the tab that turns on rebuilds the list.
        /// </summary>
        private void OnStoryBookmarkToggle(bool isOn, int index)
        {
            if (!isOn)
            {
                return;
            }

            storyPopupController.GetChapterPanelsScrollManager().ClearScroll();

            var lastActiveChapter = GetCurrentActiveChapter(index);

            // If every chapter is in Epilogue, or the list is empty, the chapter list is hidden
            // and the more-chapters info is shown instead.
            if (lastActiveChapter == null)
            {
                storyPopupController.SetMoreChaptersInfoActive(true);
                storyPopupController.SetChapterPanelsScrollActive(false);
                return;
            }
            else
            {
                storyPopupController.SetMoreChaptersInfoActive(false);
                storyPopupController.SetChapterPanelsScrollActive(true);
            }

            AddChapter(lastActiveChapter);

            // Resets the chapter scroll to 0 after one panel is added; the backlog tab uses 1
            // instead.
            storyPopupController.SetChaptersScrollRectScrollVerticalPosition(0);
        }

        /// <summary>
        /// Backlog tab: lists chapters from the start while they are finished. It adds each chapter
        /// and moves on only if that chapter is in Epilogue, so the first unfinished chapter is the
        /// last one shown.
        /// </summary>
        private void OnBacklogBookmarkToggle(bool isOn, int index)
        {
            if (!isOn)
            {
                return;
            }

            storyPopupController.SetMoreChaptersInfoActive(false);
            storyPopupController.SetChapterPanelsScrollActive(true);

            storyPopupController.GetChapterPanelsScrollManager().ClearScroll();

            var chapterNode = sortedChapters[index].First;
            while (chapterNode != null)
            {
                AddChapter(chapterNode.Value);
                // Example: for states Epilogue, Epilogue, InProgress, Teaser, the first three
                // chapters are added. For Intro first, only that one is added.
                chapterNode = chapterNode.Value.GetCurrentChapterState() == StoryChapterStateType.Epilogue ? chapterNode.Next : null;
            }

            storyPopupController.SetChaptersScrollRectScrollVerticalPosition(1);
        }

        /// <summary>
        /// Builds and adds one chapter panel. It fills texts, visibility flags, view strategy, the
        /// start and tasks-completed buttons and the character name, then adds the view and fills
        /// its sub-scrolls. Afterwards it raises the history and summary notifications and the
        /// state-specific ones.
        /// </summary>
        private void AddChapter(StoryChapter chapter)
        {
            // Showing an Intro chapter marks it as seen; this runs before any panel data is built.
            if (chapter.GetCurrentChapterState() == StoryChapterStateType.Intro)
            {
                chapter.SetChapterToBeSeen();
            }

            StoryChapterTag storyChapterTag = chapter.ChapterCharacterTag;

            var chapterPanelData = new ChapterPanelData
            {
                chapterTitle = ReplaceStoryCharacterName(chapter.Title),
                chapterTeaser = ReplaceStoryCharacterName(chapter.GetStateDescription(ChapterTextType.Teaser).Text),
                chapterInProgress = ReplaceStoryCharacterName(chapter.GetStateDescription(ChapterTextType.InProgress).Text),
                chapterEpilogue = ReplaceStoryCharacterName(chapter.GetStateDescription(ChapterTextType.Epilogue).Text),

                isTeaserActive = chapter.GetStateDescription(ChapterTextType.Teaser).VisibleInBacklog,
                isInProgressTextActive = chapter.GetStateDescription(ChapterTextType.InProgress).VisibleInBacklog,
                isEpilogueActive = chapter.GetStateDescription(ChapterTextType.Epilogue).VisibleInBacklog,
                isBacklogActive = chapter.IsDialogueActiveInbacklog(StoryChapterStateType.Intro),
                isThxBacklogActive = chapter.IsDialogueActiveInbacklog(StoryChapterStateType.Thx),
            };

            // Completion is looked up by chapter code in the story controller, separately from the
            // chapter's current state; SetSingleChapterDataStrategy and SetSingleChapterData both
            // use it.
            bool isChapterCompleted = ReferenceHolder.Get().storyController.IsChapterCodeNameCompleted(chapter.Code);
            SetSingleChapterDataStrategy(chapterPanelData, chapter, isChapterCompleted);

            // Once the number of opened chapters reaches the maximum, the start button is grayed
            // out and a click only shows a message.
            if (StorySynchronizer.Instance.GetAllOpenedChaptersAmount() >= StoryController.MAX_OPENED_CHAPTER_AMOUNT)
            {
                chapterPanelData.startChapterButtonData = new ButtonUI2Data
                {
                    onClick = () =>
                    {
                        MessageController.instance.ShowMessage(66, false);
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
                        // Announces the start first, then closes this popup and opens the dialogue
                        // for this chapter, and records the level at which the chapter was
                        // started.
                        NotificationCenter.Instance.ChapterIntoStartAction.Invoke(new ChapterStoryEventArgs(chapter));

                        Exit();
                        UIManager.onShowPanel(UiPanel.DialoguePopup);
                        var dialoguePopupInitializer = UIManager.onGetPanelReference(UiPanel.DialoguePopup)
                            .GetComponent<DialoguePopupInitializer>();

                        dialoguePopupInitializer.InitChapterTalk(chapter);

                        AnalyticsController.instance.SaveChapterStartLevel(chapter);
                    },

                    isGrayscale = false
                };
            }

            // Reports the chapter to analytics, then advances the chapter to its next state.
            chapterPanelData.onTasksCompletedButtonClick = () =>
            {
                AnalyticsController.instance.ReportChapterEvent(chapter);
                chapter.NextState();
            };

            StoryCharacterInfo characterInfo = ResourcesHolder.Get().storyCharactersDatabase.GetStoryCharacterInfo(storyChapterTag);
            chapterPanelData.staffNameKey = characterInfo.characterNameTerm;

            // All panel fields are filled above, before this call hands the data to AddView.
            SetSingleChapterData(chapterPanelData, chapter, isChapterCompleted);

            NotificationCenter.Instance.CharacterHistoryOpened.Invoke(new ChapterStoryCharacterEventArgs(storyChapterTag));
            NotificationCenter.Instance.ChapterSummaryDialogueOpened.Invoke(new ChapterStoryEventArgs(chapter, -1, true, -1));

            // The state is read again here, after SetChapterToBeSeen and the notifications above.
            if (chapter.GetCurrentChapterState() == StoryChapterStateType.Intro)
            {
                NotificationCenter.Instance.ChapterIntroShowed.Invoke(new ChapterStoryEventArgs(chapter));
            }
            if (chapter.GetCurrentChapterState() == StoryChapterStateType.Claim)
            {
                NotificationCenter.Instance.ChapterBacklogRendered.Invoke(new ChapterStoryEventArgs(chapter));

            }

        }

        /// <summary>
        /// Chooses the panel layout. A chapter the story controller reports as completed always
        /// uses the finished layout. Otherwise the layout follows the current state. A state not
        /// listed here, such as Thx, leaves viewStrategy unassigned by this method.
        /// </summary>
        private void SetSingleChapterDataStrategy(ChapterPanelData chapterPanelData, StoryChapter chapter,
            bool isChapterCompleted)
        {
            if (isChapterCompleted)
            {
                chapterPanelData.viewStrategy = new FinishedChapterPanelViewStrategy();
            }
            else
            {
                switch (chapter.GetCurrentChapterState())
                {
                    case StoryChapterStateType.Intro:
                        chapterPanelData.viewStrategy = new StartChapterPanelViewStrategy();
                        break;

                    case StoryChapterStateType.InProgress:
                        chapterPanelData.viewStrategy = new IncomletedTasksChapterPanelViewStrategy();
                        break;

                    case StoryChapterStateType.Claim:
                        chapterPanelData.viewStrategy = new CompletedTasksChapterPanelViewStrategy();
                        break;

                    case StoryChapterStateType.Teaser:
                        chapterPanelData.viewStrategy = new RequirementsChapterPanelViewStrategy();
                        break;

                    case StoryChapterStateType.Epilogue:
                        chapterPanelData.viewStrategy = new FinishedChapterPanelViewStrategy();
                        break;
                }
            }

        }

        /// <summary>
        /// Adds the panel, then fills its inner scrolls according to completion and state.
        /// Completed and Epilogue chapters get intro dialogues, tasks and thank-you dialogues.
        /// Claim and InProgress get intro dialogues and tasks. Teaser gets the level and
        /// parent-chapter requirements. Intro gets nothing extra.
        /// </summary>
        private void SetSingleChapterData(ChapterPanelData chapterPanelData, StoryChapter storyChapter,
            bool isChapterCompleted)
        {
            storyPopupController.GetChapterPanelsScrollManager().AddView(chapterPanelData);

            // The panel just added is the last view in the chapter scroll; this lookup depends on
            // AddView appending at the end.
            var chapterPanelController = GetLastChapterViewElement();


            // A null result, meaning the last view is not a chapter panel, leaves the panel
            // without inner content.
            if (chapterPanelController != null)
            {
                if (isChapterCompleted)
                {
                    //here we need to display all dialogues in order as a one frame of epilogue view.
                    AddSingleChapterDialoguesView(chapterPanelController.GetBacklogBubblesScrollPanelManager(), storyChapter, StoryChapterStateType.Intro);
                    // Tasks go between the two dialogue blocks, giving the order intro dialogue,
                    // tasks, thank-you dialogue.
                    AddSingleChapterTasksView(chapterPanelController, storyChapter);
                    AddSingleChapterDialoguesView(chapterPanelController.GetThxBacklogBubblesScrollPanelManager(), storyChapter, StoryChapterStateType.Thx);
                }
                else
                {

                    switch (storyChapter.GetCurrentChapterState())
                    {
                        case StoryChapterStateType.Teaser:
                            {
                                AddSingleChapterLevelRequirementsView(chapterPanelController, storyChapter);
                                AddSingleChapterCompleteRequiementsView(chapterPanelController, storyChapter);
                                break;
                            }

                        case StoryChapterStateType.Claim:
                        case StoryChapterStateType.InProgress: //Deliberate fallthrough
                            {
                                var backlogScrollManager = chapterPanelController.GetBacklogBubblesScrollPanelManager();
                                AddSingleChapterDialoguesView(backlogScrollManager, storyChapter, StoryChapterStateType.Intro);

                                AddSingleChapterTasksView(chapterPanelController, storyChapter);
                                break;
                            }

                        case StoryChapterStateType.Epilogue:
                            {
                                var backlogScrollManager = chapterPanelController.GetBacklogBubblesScrollPanelManager();
                                AddSingleChapterDialoguesView(backlogScrollManager, storyChapter, StoryChapterStateType.Intro);

                                AddSingleChapterTasksView(chapterPanelController, storyChapter);
                                AddSingleChapterDialoguesView(chapterPanelController.GetThxBacklogBubblesScrollPanelManager(), storyChapter, StoryChapterStateType.Thx);
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one requirement row for the chapter's minimum level: unmet below MinLevel, met at
        /// MinLevel or above. Example: with MinLevel 15, a level-14 player sees the required-level
        /// text, and a level-15 player sees the has-level text with 15.
        /// </summary>
        private void AddSingleChapterLevelRequirementsView(ChapterPanelController chapterPanelController, StoryChapter storyChapter)
        {
            var chapterCompletedRequirementData = new QuestsRequirementPanelData();

            
            if (GameState.Get().actualLevel < storyChapter.MinLevel)
            {
                chapterCompletedRequirementData.viewStrategy = new BasicQuestsRequirementPanelViewStrategy();
                chapterCompletedRequirementData.taskTitle = string.Format(ScriptLocalization.Get("CHAPTERS/REQUIRED_LEVEL_FOR_CHAPTER"), storyChapter.MinLevel);
            }
            else
            {
                chapterCompletedRequirementData.viewStrategy = new CompletedQuestsRequirementPanelViewStrategy();
                chapterCompletedRequirementData.taskTitle = string.Format(ScriptLocalization.Get("CHAPTERS/HAS_REQUIRED_LEVEL_FOR_CHAPTER"), storyChapter.MinLevel);
            }

            // The icon shows the room symbol of this chapter's character.
            chapterCompletedRequirementData.facilityIconSprite = HospitalDataHolder.Instance.GetGfxRoomSymbol(storyChapter.ChapterCharacterTag);

            chapterPanelController.GetRequirementsScrollPanelManager().AddView(chapterCompletedRequirementData);
        }

        /// <summary>
        /// Adds one requirement row per parent chapter, found by searching every character list for
        /// a chapter with the parent's ID. Completed parents show the number from the story
        /// controller. Unfinished parents show their 1-based position in their own list. Example: a
        /// parent that is the third node of its list is shown as chapter 3.
        /// </summary>
        private void AddSingleChapterCompleteRequiementsView(ChapterPanelController chapterPanelController, StoryChapter storyChapter)
        {
            var storyChapterParents = storyChapter.ChapterAncestors;
            int parentExistsCounter = 0;

            // Chapters without ancestors get no parent rows.
            if (storyChapterParents != null && storyChapterParents.Count > 0)
            {
                for (int i = 0; i < sortedChapters.Count; i++)
                {
                    var chapterNode = sortedChapters[i].First;
                    // Restarts at 1 for each character list, since positions are counted within a
                    // list.
                    int chapterNumber = 1;

                    while (chapterNode != null)
                    {
                        for (int j = 0; j < storyChapterParents.Count; j++)
                        {

                            if (chapterNode.Value.ID == storyChapterParents[j].ID)
                            {
                                bool isChapterCompleted = ReferenceHolder.Get().storyController.IsChapterCodeNameCompleted(storyChapterParents[j].Code);

                                QuestsRequirementPanelData chapterCompletedRequirementData = new QuestsRequirementPanelData();

                                if (isChapterCompleted)
                                {
                                    chapterCompletedRequirementData.viewStrategy = new CompletedQuestsRequirementPanelViewStrategy();
                                    var storyChapterNumber = ReferenceHolder.Get().storyController.GetChapterNumber(storyChapterParents[j].Code);
                                    // The title text uses the matched node's character title,
                                    // while the icon further down uses the requiring chapter's
                                    // room symbol.
                                    chapterCompletedRequirementData.taskTitle = string.Format(ScriptLocalization.Get("CHAPTERS/CHAPTER_COMPLETED"), storyChapterNumber, ScriptLocalization.Get(ResourcesHolder.Get().storyCharactersDatabase.GetStoryCharacterInfo(chapterNode.Value.ChapterCharacterTag).StoryTitle));
                                }
                                else
                                {
                                    chapterCompletedRequirementData.viewStrategy = new BasicQuestsRequirementPanelViewStrategy();
                                    chapterCompletedRequirementData.taskTitle = string.Format(ScriptLocalization.Get("CHAPTERS/REQUIRED_CHAPTER_COMPLETION_FOR_CHAPTER"), chapterNumber, ScriptLocalization.Get(ResourcesHolder.Get().storyCharactersDatabase.GetStoryCharacterInfo(chapterNode.Value.ChapterCharacterTag).StoryTitle));
                                }

                                chapterCompletedRequirementData.facilityIconSprite = HospitalDataHolder.Instance.GetGfxRoomSymbol(storyChapter.ChapterCharacterTag);

                                chapterPanelController.GetRequirementsScrollPanelManager().AddView(chapterCompletedRequirementData);

                                parentExistsCounter++;
                            }
                        }

                        chapterNode = chapterNode.Next;
                        // Counter and node move together, so chapterNumber stays the position of
                        // chapterNode.
                        chapterNumber++;

                        // Stops the whole search once as many matches have been found as there are
                        // parents. Otherwise every node of every list is checked.
                        if (parentExistsCounter == storyChapterParents.Count)
                        {
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds backlog bubbles for the dialogues of one chapter state. Each dialogue adds a staff
        /// bubble with its question, then a player bubble per answer, with DECLINE answers left
        /// out. Nothing is added when the state has no dialogues.
        /// </summary>
        private void AddSingleChapterDialoguesView(BacklogBubblesScrollPanelManager backlogBubblesScrollPanelManager, StoryChapter storyChapter, StoryChapterStateType dialogueChapterState)
        {
            List<StoryChapterDialogue> chapterDialogues = storyChapter.GetDialogues(dialogueChapterState);

            if (chapterDialogues != null && chapterDialogues.Count > 0)
            {
                for (int i = 0; i < chapterDialogues.Count; i++)
                {
                    var chapterDialogueBubbleData = new BacklogBubbleData();
                    chapterDialogueBubbleData.speechText = ReplaceStoryCharacterName(chapterDialogues[i].Question);
                    chapterDialogueBubbleData.viewStrategy = new BacklogStaffBubbleViewStrategy();


                    backlogBubblesScrollPanelManager.AddView(chapterDialogueBubbleData);

                    foreach (var dialogueAnswer in chapterDialogues[i].Answers)
                    {
                        // Declined answers are not shown in the backlog.
                        if (dialogueAnswer.Action != StoryChapterDialogueAnswer.ChapterDialogueAnswerType.DECLINE)
                        {
                            chapterDialogueBubbleData = new BacklogBubbleData();
                            chapterDialogueBubbleData.speechText = ReplaceStoryCharacterName(dialogueAnswer.Answer);

                            chapterDialogueBubbleData.viewStrategy = new BacklogPlayerBubbleViewStrategy();

                            backlogBubblesScrollPanelManager.AddView(chapterDialogueBubbleData);

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one task row per story quest. Completed quests get a plain completed row with their
        /// title only. Open quests get a row with icon and progress. A row shows a tutorial button
        /// when the tutorial asks for one; otherwise the action type decides whether it gets a
        /// donate or fill button.
        /// </summary>
        private void AddSingleChapterTasksView(ChapterPanelController chapterPanelController, StoryChapter storyChapter)
        {
            var storyQuests = storyChapter.GetStoryQuests();

            if (storyQuests != null && storyQuests.Count > 0)
            {
                for (int i = 0; i < storyQuests.Count; i++)
                {
                    if (!storyQuests[i].Completed)
                    {
                        var questIcon = storyQuests[i].GeTaskSprite();

                        var taskData = new QuestsTaskPanelData
                        {
                            taskTitle = storyQuests[i].Title,
                            taskIcon = questIcon,
                            iconType = (questIcon != null) ? QuestTaskIconController.IconType.CharacterAvatar : QuestTaskIconController.IconType.ProgressionIcon,
                            requiredAmount = storyQuests[i].GetTaskGoal(),
                            currentAmount = storyQuests[i].GetTaskProgress()
                        };

                        // The tutorial check uses the chapter code and the quest's position in the
                        // list.
                        bool showTutorialButton = TutorialValues_MBF.IsTutorialButtonInChapterTaskActive(storyChapter.Code, i);

                        if (showTutorialButton)
                        {
                            // A per-iteration copy of i for the lambda below. Capturing the for
                            // variable would give every button the final value.
                            int questIndex = i;

                            taskData.onTutorialButtonClick = () =>
                            {
                                // On a tutorial click, dialogue mode is turned off and the state
                                // refreshed before the popup closes. The amounts are read from
                                // taskData at click time.
                                storyChapter.SetDialogueMode(false);
                                storyChapter.RefreshCurrentState(true);

                                Exit();

                                TutorialValues_MBF.OnChapterTaskTutorialButtonClicked(storyChapter, questIndex, taskData.currentAmount, taskData.requiredAmount);
                            };
                        }

                        // A tutorial button takes priority over any action button for the same
                        // task.
                        if (showTutorialButton)
                        {
                            taskData.viewStrategy = new ButtonQuestsTaskPanelViewStrategy();
                        }

                        else
                        {
                            switch (storyQuests[i].GetActionType())
                            {
                                case StoryActionType.DONATE:
                                    var item = storyQuests[i].GetActionItem();
                                    // Donate rows get -1 as current amount; the row for an open
                                    // donate task then carries only the goal.
                                    taskData.currentAmount = -1;

                                    if (item != null)
                                    {
                                        // Any item type SetDonateTaskView does not handle falls
                                        // back to a row without a button.
                                        if (!SetDonateTaskView(taskData, item, storyQuests[i].GetTaskGoal(), storyChapter))
                                        {
                                            taskData.viewStrategy = new NoButtonTaskPanelViewStrategy();
                                        }
                                    }

                                    break;

                                case StoryActionType.FILL:
                                    var fillItem = storyQuests[i].GetActionItem();

                                    if (fillItem != null)
                                    {
                                        // Only name-tag items get a fill button; other fill items
                                        // fall back to a row without a button.
                                        if (!SetFillTaskView(taskData, fillItem, storyQuests[i].GetTaskGoal()))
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
                        var taskData = new QuestsTaskPanelData
                        {
                            taskTitle = storyQuests[i].Title
                        };

                        taskData.viewStrategy = new CompletedQuestsTaskPanelViewStrategy();

                        chapterPanelController.GetTasksScrollPanelManager().AddView(taskData);
                    }

                }
            }
        }

        /// <summary>
        /// Sets up the donate button for one task and returns whether the item type is handled.
        /// Medicine items check stock and open the not-enough-resources popup on a shortfall. Coin
        /// and diamond items check the balance before removing it. On success the donate event is
        /// raised, and for medicine and coins the row is re-initialized with the completed view.
        /// </summary>
        private bool SetDonateTaskView(QuestsTaskPanelData taskData, StoryActionItem item, int goal, StoryChapter storyChapter)
        {
            int cachedGoal = goal;

            if (item.ItemType == StoryActionItem.StoryActionItemType.RESOURCE_ITEM_CODE)
            {
                // The click handler below captures this medicine ref and the goal.
                MedicineRef resourceToDonate = (item as StoryActionItemResourceItem).Item;

                taskData.viewStrategy = new ButtonQuestsTaskPanelViewStrategy();

                taskData.onPanelButtonClick = () =>
                {
                    int cachedGoal1 = cachedGoal;

                    // UseResourceToDonate calls exactly one of the two callbacks: the first when
                    // stock covers the goal, the second with the shortfall.
                    UseResourceToDonate(ResourcesHolder.Get().GetMedicineInfos(resourceToDonate), cachedGoal1, (List<IMissingResource> available) =>
                    {
                        // Calls GetCure with the goal amount and the StoryDonate economy source,
                        // then raises the donate event with the same amount.
                        GameState.Get().GetCure(resourceToDonate, cachedGoal1, EconomySource.StoryDonate);

                        StoryNotificationCenter.Instance.donateItemActionEvent.Invoke(new ActionEventItemArgs(StoryActionType.DONATE, StoryActionSubject.RESOURCE, resourceToDonate, cachedGoal1));

                        //refresh strategy
                        var taskController = GetTaskController(taskData);

                        taskData.viewStrategy = new CompletedQuestsTaskPanelViewStrategy();

                        taskController.Initialize(taskData);

                    }, (List<IMissingResource> missing) =>
                    {
                        var notEnoughResourcesInitializer = UIManager.onGetPanelReference(UiPanel.NotEnoughResourcesPopup)
                                                                                          .GetComponent<MireTra.NotEnoughResourcesInitializer>();
                        // The popup's confirm callback repeats the same donation, event and row
                        // refresh as the enough-stock path.
                        notEnoughResourcesInitializer.Open(missing, true, () =>
                        {
                            GameState.Get().GetCure(resourceToDonate, cachedGoal1, EconomySource.StoryDonate);

                            StoryNotificationCenter.Instance.donateItemActionEvent.Invoke(new ActionEventItemArgs(StoryActionType.DONATE, StoryActionSubject.RESOURCE, resourceToDonate, cachedGoal1));

                            //refresh strategy
                            var taskController = GetTaskController(taskData);

                            taskData.viewStrategy = new CompletedQuestsTaskPanelViewStrategy();

                            taskController.Initialize(taskData);
                        }, null, () =>
                        {
                        });
                        // The popup is opened after Open has been given its data.
                        UIManager.onShowPanel(UiPanel.NotEnoughResourcesPopup);
                    });
                };

                return true;
            }
            else if (item.ItemType == StoryActionItem.StoryActionItemType.CURRENCY_SOURCE)
            {
                taskData.viewStrategy = new ButtonQuestsTaskPanelViewStrategy();

                taskData.onPanelButtonClick = () =>
                {
                    int cachedGoal1 = cachedGoal;

                    // The ANY_COIN_SOURCE tag selects coins; any other currency tag is paid in
                    // diamonds.
                    if (string.Equals(item.Tag, "ANY_COIN_SOURCE"))
                    {
                        // The balance must cover the whole goal; nothing is taken on a partial
                        // balance.
                        if (GameState.Get().CoinAmount >= cachedGoal1)
                        {
                            GameState.Get().RemoveCoins(cachedGoal1, EconomySource.StoryDonate, true);

                            StoryNotificationCenter.Instance.donateCurrencyActionEvent.Invoke(new ActionEventTagArgs(StoryActionType.DONATE, StoryActionSubject.CURRENCY, cachedGoal1, "ANY_COIN_SOURCE", null, storyChapter));

                            //refresh strategy
                            var taskController = GetTaskController(taskData);

                            taskData.viewStrategy = new CompletedQuestsTaskPanelViewStrategy();

                            taskController.Initialize(taskData);
                        }
                        else
                        {
                            List<IMissingResource> missing = new List<IMissingResource>();
                            // The shortfall is the goal minus the current coins. Example: a goal
                            // of 500 with 320 coins reports 180 missing.
                            missing.Add(new MissingCoin(cachedGoal1 - GameState.Get().CoinAmount, MissingResoucesCategory.QuestDonation.ToString(), string.Empty));

                            var notEnoughResourcesInitializer = UIManager.onGetPanelReference(UiPanel.NotEnoughResourcesPopup)
                                                                                          .GetComponent<MireTra.NotEnoughResourcesInitializer>();
                            notEnoughResourcesInitializer.Open(missing, false, () =>
                            {

                            }, null, null, 1, false);
                            UIManager.onShowPanel(UiPanel.NotEnoughResourcesPopup);
                        }
                    }
                    else if (GameState.Get().DiamondAmount >= cachedGoal1)
                    {
                        GameState.Get().RemoveDiamonds(cachedGoal1, EconomySource.StoryDonate, true);

                        // The diamond path raises the donate event but does not swap the row to
                        // the completed view here.
                        StoryNotificationCenter.Instance.donateCurrencyActionEvent.Invoke(new ActionEventTagArgs(StoryActionType.DONATE, StoryActionSubject.CURRENCY, cachedGoal1, item.Tag));
                    }
                    else
                    {
                        // On too few diamonds, the IAP funnel is tagged as missing diamonds before
                        // the shop opens on its diamond section.
                        AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.MissingDiamonds;
                        UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>().Open(IAPShopSection.sectionDiamonds, () => { }, true);
                        UIManager.onShowPanel(UiPanel.IAPShopPopup);
                    }
                };

                return true;
            }

            // Returning false tells the caller to use the row layout without a button.
            return false;
        }

        /// <summary>
        /// Sets up the fill button for one task and returns whether the item type is handled. Only
        /// name-tag items are: the button opens the character-name popup, initialized with the
        /// item's tag.
        /// </summary>
        private bool SetFillTaskView(QuestsTaskPanelData taskData, StoryActionItem item, int goal)
        {
            if (item.ItemType == StoryActionItem.StoryActionItemType.STORY_NAME_TAG)
            {
                taskData.viewStrategy = new ButtonQuestsTaskPanelViewStrategy();

                taskData.onPanelButtonClick = () =>
                {
                    CharacterNamePopupInitializer characterNamePopupInitializer =
                        UIManager.onGetPanelReference(UiPanel.StoryCharacterNamePopup)
                            .GetComponent<CharacterNamePopupInitializer>();

                    characterNamePopupInitializer.Initialize(item.Tag, null);
                    UIManager.onShowPanel(UiPanel.StoryCharacterNamePopup);
                };

                return true;
            }


            return false;
        }

        /// <summary>
        /// Returns the first chapter in the list whose dialogue mode is active and which either has
        /// dialogues in its current state or is InProgress. Returns null for a null or empty list
        /// or when none qualifies.
        /// </summary>
        private StoryChapter GetOpenDialogueChapterFromLinkedList(LinkedList<StoryChapter> chapters)
        {
            if (chapters != null && chapters.Count > 0)
            {
                var chapterNode = chapters.First;

                while (chapterNode != null)
                {
                    if (chapterNode.Value.HasDialogueModeActive)
                    {
                        if (chapterNode.Value.HasDialoguesInCurrentChapterState() ||
                        chapterNode.Value.GetCurrentChapterState() == StoryChapterStateType.InProgress)
                        {
                            return chapterNode.Value;
                        }
                    }

                    chapterNode = chapterNode.Next;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first chapter that the story controller reports as opened or that is in
        /// Intro, and reports its 1-based position. Example: for a finished chapter not reported
        /// opened, then an Intro chapter, the result is the second chapter with position 2. With no
        /// match it returns null and position 1.
        /// </summary>
        private StoryChapter GetActiveChapterFromLinkedList(LinkedList<StoryChapter> chapters, out int LastChapterID)
        {
            int i = 1;
            int LastChapterIDDefaultV = 1;
            if (chapters != null && chapters.Count > 0)
            {
                var chapterNode = chapters.First;
                while (chapterNode != null)
                {
                    StoryChapterStateType chapterStateType = chapterNode.Value.GetCurrentChapterState();

                    if (ReferenceHolder.Get().storyController.IsChapterCodeNameOpened(chapterNode.Value.Code)
                        || chapterStateType == StoryChapterStateType.Intro)
                    {
                        LastChapterID = i;
                        return chapterNode.Value;
                    }

                    chapterNode = chapterNode.Next;
                    i++;
                }
            }

            LastChapterID = LastChapterIDDefaultV;
            return null;
        }

        /// <summary>
        /// Returns the last view in the chapter scroll, or null if it is not a chapter panel.
        /// </summary>
        private ChapterPanelController GetLastChapterViewElement()
        {
            var chapterViewElement = storyPopupController.GetChapterPanelsScrollManager().GetView(storyPopupController.GetChapterPanelsScrollManager().GetViewSize() - 1);

            if (chapterViewElement != null && chapterViewElement is ChapterPanelController)
            {
                return (ChapterPanelController)chapterViewElement;
            }

            return null;
        }

        /// <summary>
        /// Compares the player's stock of the medicine with amount and calls exactly one callback.
        /// A shortfall passes the missing count; otherwise the full stock is passed. Example:
        /// needing 10 with 4 held passes 6 as missing; with 12 held, 12 is passed as available.
        /// Equal counts count as available.
        /// </summary>
        private void UseResourceToDonate(MedicineDatabaseEntry med, int amount, ActionResourceUse onResourceAvailable, ActionResourceUse onResourceMissing)
        {
            int requiredMedNum;
            int currentMedNum;

            var missingItem = new List<IMissingResource>();
            var availableItem = new List<IMissingResource>();

            requiredMedNum = amount;
            currentMedNum = GameState.Get().GetCureCount(med.GetMedicineRef());

            if (requiredMedNum > currentMedNum)
            {
                missingItem.Add(new MissingMedicine(med, requiredMedNum - currentMedNum,
                    MissingResoucesCategory.QuestDonation.ToString(), string.Empty));
            }
            else
            {
                availableItem.Add(new MissingMedicine(med, currentMedNum,
                    MissingResoucesCategory.QuestDonation.ToString(), string.Empty));
            }

            if (missingItem.Count > 0)
            {
                onResourceMissing(missingItem);
            }
            else
            {
                onResourceAvailable(availableItem);
            }
        }

        /// <summary>
        /// Replaces each saved placeholder key in text with its saved character name, one key at a
        /// time in the dictionary's enumeration order. Returns the text unchanged when no names are
        /// saved.
        /// </summary>
        private string ReplaceStoryCharacterName(string text)
        {
            Dictionary<string, string> savedCharacterNames = ReferenceHolder.Get().storyController.GetAllSavedCharacterNames();

            if (savedCharacterNames != null && savedCharacterNames.Count > 0)
            {
                foreach (KeyValuePair<string, string> savedCharacterName in savedCharacterNames)
                {
                    text = text.Replace(savedCharacterName.Key, savedCharacterName.Value);
                }
            }

            return text;
        }

        /// <summary>
        /// Returns the first chapter in the list that is not in Epilogue. It returns null if the
        /// list is empty or every chapter is in Epilogue. Example: for Epilogue, InProgress, Teaser
        /// it returns the InProgress chapter.
        /// </summary>
        private StoryChapter GetCurrentActiveChapter(int index)
        {
            var chapterNode = sortedChapters[index].First;

            if (chapterNode == null)
            {
                return null;
            }

            // The common case: if the first chapter is not finished, it is returned without
            // walking the list.
            if (chapterNode.Value.GetCurrentChapterState() != StoryChapterStateType.Epilogue)
            {
                return chapterNode.Value;
            }

            while (chapterNode.Value.GetCurrentChapterState() == StoryChapterStateType.Epilogue)
            {
                chapterNode = chapterNode.Next;

                // Reaching the end while only finished chapters were seen means there is nothing
                // current to show.
                if (chapterNode == null)
                {
                    return null;
                }

            }

            return chapterNode.Value;
        }

    }

}
