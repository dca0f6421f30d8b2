/*
 * Builds and drives the dialogue popup for one story chapter. InitChapterTalk is the entry point:
 * it clears both scroll panels and fills DialoguePopupData with the chapter's room icon, title and
 * avatar. An InProgress chapter gets a list of quest task rows; any other state gets the first
 * dialogue line with answer buttons. SetDonateTaskView and SetFillTaskView wire task-row buttons
 * that pay coins, diamonds or medicine, or open a name popup, and then redraw the matching row as
 * completed by its view index. Answer-button callbacks read currentStoryChapter at click time, so
 * the field must be set by InitChapterTalk first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Hospital;
using Hospital.Story;
using Hospital.Story.Dialogue;
using Hospital.Story.States;
using MyBeautyFactory.BoxOpening;
using MyBeautyFactory.BoxOpening.UI;
using ScriptableObjectArchitecture;
using SmartUI;
using UnityEngine;
using UnityEngine.Events;
using Hospital.Story.Actions;
using Hospital.Story.Actions.Items;

namespace MyBeautyFactory
{
    /// <summary>
    /// Popup initializer whose Exit override refreshes badges before closing the dialogue panel;
    /// every path that ends the dialogue goes through Exit.
    /// </summary>
    public class DialoguePopupInitializer : UIInitializer
    {
        /// <summary>
        /// Supplies the talk-button and task scroll managers, the speech bubble and the final
        /// Initialize call; every method here depends on it.
        /// </summary>
        [SerializeField] private DialoguePopupController dialoguePopupController;

        [Header("AnswerButtonDelays")] //All values additive to each button
        [SerializeField] private FloatReference showAnswerButtonsDelay;
        /// <summary>
        /// Button i waits showAnswerButtonsDelay + i * showAnswerButtonsInterval; with 0.3 and 0.1
        /// the third answer (i = 2) waits 0.5 seconds.
        /// </summary>
        [SerializeField] private FloatReference showAnswerButtonsInterval;


	    private StoryCharacter.StoryCharacterTag currentCharacterTag;
        /// <summary>
        /// Reassigned on every InitChapterTalk call and read later by the accept and tutorial
        /// button callbacks, so those callbacks see the most recently opened chapter.
        /// </summary>
        private StoryChapter currentStoryChapter;

        public void InitChapterTalk(StoryChapter storyChapter)
        {
            currentStoryChapter = storyChapter;
            // Both scrolls are emptied first, so task view indices restart at 0; the donate and
            // fill callbacks look rows up by quest index and rely on this.
            dialoguePopupController.GetTalkButtonsPanelManager().ClearScroll();
            dialoguePopupController.GetTasksScrollPanelManager().ClearScroll();
            // This state value alone decides between task-list mode (InProgress) and talk mode
            // (every other state).
            StoryChapterState.StoryChapterStateType currentType = storyChapter.GetCurrentChapterState();


            StoryCharacterInfo sci = ResourcesHolder.Get().storyCharactersDatabase.GetStoryCharacterInfo(storyChapter.ChapterCharacterTag);
            DialoguePopupData data = new DialoguePopupData()
            {
                facilityIconSprite = HospitalDataHolder.Instance.GetStoryGfxRoomSymbol(storyChapter.ChapterCharacterTag),
                titleTerm = sci.StoryTitle,
                characterAvatar = sci.MainPrab
            };

            currentCharacterTag = storyChapter.ChapterCharacterTag;
            // In task mode the speech bubble shows the chapter description, and each quest becomes
            // one row in the tasks scroll.
            if (currentType == StoryChapterState.StoryChapterStateType.InProgress)
            {
                data.viewStrategy = new TasksDialoguePopupViewStrategy();
                dialoguePopupController.GetStaffSpeechBubble().SetSpeechBubbleAnimated(ReplaceStoryCharacterName(storyChapter.GetDescription()));
                List<StoryQuest> quests = storyChapter.GetStoryQuests();
                if (quests != null && quests.Count > 0)
                {
                    // Every quest adds exactly one view, pending or completed, in list order, so
                    // quest i sits at view index i; GetView(questIndex) in the button callbacks
                    // depends on this one-to-one order.
                    for (int i = 0; i < quests.Count; i++)
                    {
                        // A per-iteration copy is needed because closures in a C# for loop share
                        // the loop variable; capturing i directly would give every callback the
                        // final count.
                        int questIndex = i;
                        if (!quests[i].Completed)
                        {
                            
                            
                            // Only the first task (index 0) of each quest is shown. A non-null
                            // sprite selects the unique-character icon, and a null sprite selects
                            // the normal patient icon.
                            var qSprite = quests[i].GeTaskSprite(0);
                            var taskData = new QuestsTaskPanelData()
                            {
                                taskTitle = quests[i].Title,
                                taskIcon = qSprite,
                                iconType = qSprite != null
                                    ? QuestTaskIconController.IconType.UniqueCharacterTask
                                    : QuestTaskIconController.IconType.NormalPatientTask,
                                currentAmount = quests[i].GetTaskProgress(0),
                                requiredAmount = quests[i].GetTaskGoal(0)
                            };

                            // Tutorial state is checked per chapter code and quest position; a
                            // tutorial row skips the action-type handling below entirely.
                            bool tutorial = TutorialValues_MBF.IsTutorialButtonInChapterTaskActive(storyChapter.Code, i);

                            if (tutorial)
                            {
                                // Dialogue mode is turned off and the state refreshed before the
                                // popup closes; the tutorial is notified last, with the row's
                                // progress and goal values.
                                UnityAction tutorialAction = () =>
                                {
                                    storyChapter.SetDialogueMode(false);
                                    storyChapter.RefreshCurrentState(true);
                                    Exit();
                                    TutorialValues_MBF.OnChapterTaskTutorialButtonClicked(storyChapter, questIndex, taskData.currentAmount, taskData.requiredAmount);
                                };

                                taskData.onTutorialButtonClick = tutorialAction;
                            }

                            // Tutorial rows always get the button view, whatever the quest's
                            // action type.
                            if (tutorial)
                            {
                                taskData.viewStrategy = new ButtonQuestsTaskPanelViewStrategy();
                            }
                            else
                            {
                                switch (quests[i].GetActionType(0))
                                {
                                    case StoryAction.StoryActionType.DONATE:
                                        StoryActionItem donateItem = quests[i].GetActionItem(0);
                                        // Donate rows carry -1 as current amount instead of the
                                        // quest's progress value read above.
                                        taskData.currentAmount = -1;
                                        if (donateItem != null)
                                        {
                                            bool success = SetDonateTaskView(taskData, donateItem, quests[i].GetTaskGoal(0), questIndex);
                                        
                                            // A false result means the item type has no donate
                                            // handler, so the row falls back to a view without a
                                            // button.
                                            if (!success)
                                            {
                                                taskData.viewStrategy = new NoButtonTaskPanelViewStrategy();
                                            }
                                        }
                                        break;
                                    
                                    case StoryAction.StoryActionType.FILL:
                                        StoryActionItem fillItem = quests[i].GetActionItem(0);
                                        
                                        if (fillItem != null)
                                        {
                                            bool success = SetFillTaskView(taskData, fillItem, quests[i].GetTaskGoal(0), questIndex);
                                        
                                            if (!success)
                                            {
                                                taskData.viewStrategy = new NoButtonTaskPanelViewStrategy();
                                            }
                                        }
                                        break;
                                    // Action types other than DONATE and FILL are listed without a
                                    // button.
                                    default:
                                        taskData.viewStrategy = new NoButtonTaskPanelViewStrategy();
                                        break;
                                }
                            }

                            dialoguePopupController.GetTasksScrollPanelManager().AddView(taskData);
                        }
                        else
                        {
                            // A completed quest row carries only its title and uses the completed
                            // view strategy.
                            var taskData = new QuestsTaskPanelData()
                            {
                                taskTitle = quests[i].Title
                            };

                            taskData.viewStrategy = new CompletedQuestsTaskPanelViewStrategy();
                            
                            dialoguePopupController.GetTasksScrollPanelManager().AddView(taskData);
                        }
                    }
                }

                // When the tutorial start button is inactive, the confirm button gets a null click
                // handler and is drawn grayscale.
                bool tutStart = TutorialValues_MBF.IsQuestsStartButtonActive(storyChapter.Code);

                data.confirmButtonData = new ButtonUI2Data()
                {
                    onClick = tutStart ? () =>
                    {
                        storyChapter.SetDialogueMode(false);
                        storyChapter.RefreshCurrentState(true);
                        Exit();
                        // The popup is closed before the tutorial-start event fires; the event
                        // carries this chapter and -1 in both numeric arguments.
                        NotificationCenter.Instance.ChapterQuestTutorialStarted.Invoke(new ChapterStoryEventArgs(storyChapter,-1,false,-1));
                    } : (UnityAction)null,
                    isGrayscale = !tutStart
                };


                // Raised on every opening of the task summary, before the controller is
                // initialized.
                NotificationCenter.Instance.ChapterSummaryDialogueOpened.Invoke(new ChapterStoryEventArgs(storyChapter,-1,false,-1));
            }
            else
            {
                data.viewStrategy = new TalkDialoguePopupViewStrategy();
                List<StoryChapterDialogue> dialogues = storyChapter.GetDialogues(currentType);
                if (dialogues != null && dialogues.Count > 0)
                {
                    // Talk mode always begins at the first dialogue entry; later entries are
                    // reached through answer buttons.
                    dialoguePopupController.GetStaffSpeechBubble().SetSpeechBubbleAnimated(ReplaceStoryCharacterName(dialogues[0].Question));
                    SetAnswerButtons(dialogues, 0);
                }
                else
                {
                    // With no dialogues for the state, the popup closes and the method returns, so
                    // Initialize and the backlog-rendered event are skipped.
                    Exit(); //Should never happen
                    return;
                }
            }

            // Runs after all rows and buttons are added, so the controller is built with the full
            // data.
            dialoguePopupController.Initialize(data);
            NotificationCenter.Instance.ChapterBacklogRendered.Invoke(new ChapterStoryEventArgs(null,-1,false,-1));
        }

        /// <summary>
        /// Handles RESOURCE_ITEM_CODE and CURRENCY_SOURCE items and returns true for them; for any
        /// other type it leaves taskData untouched and returns false. No payment happens here: the
        /// work runs only when the row's button is clicked.
        /// </summary>
        private bool SetDonateTaskView(QuestsTaskPanelData taskData, StoryActionItem item, int goal, int index = -1)
        {
            int cachedGoal = goal;
            
            if (item.ItemType == StoryActionItem.StoryActionItemType.RESOURCE_ITEM_CODE)
            {
                // The cast holds only while ItemType RESOURCE_ITEM_CODE always comes with a
                // StoryActionItemResourceItem instance.
                MedicineRef resourceToDonate = ((StoryActionItemResourceItem) item).Item;

                taskData.viewStrategy = new ButtonQuestsTaskPanelViewStrategy();
                taskData.onPanelButtonClick = () =>
                {
                    int tmpGoal = cachedGoal;
                    // UseResourceToDonate calls exactly one callback. With enough stock, the first
                    // callback runs GetCure for the goal, raises the donate event and marks the
                    // row completed. Otherwise the second opens the not-enough-resources popup,
                    // whose confirm callback repeats the same three steps.
                    UseResourceToDonate(ResourcesHolder.Get().GetMedicineInfos(resourceToDonate), tmpGoal,
                        resources =>
                        {
                            GameState.Get().GetCure(resourceToDonate, tmpGoal, EconomySource.StoryDonate);
                            StoryNotificationCenter.Instance.donateItemActionEvent.Invoke(new ActionEventItemArgs(StoryAction.StoryActionType.DONATE, StoryAction.StoryActionSubject.RESOURCE, resourceToDonate, tmpGoal, null, null));
                            IItemViewHolder<QuestsTaskPanelData, QuestsTaskPanelUI> viewToUpdate = dialoguePopupController.GetTasksScrollPanelManager().GetView(index);
                            // GetView can return null when no row exists at the index; the row is
                            // then left unchanged.
                            if (viewToUpdate != null)
                            {
                                taskData.viewStrategy = new CompletedQuestsTaskPanelViewStrategy();
                                viewToUpdate.Initialize(taskData);
                            }
                        }, resources =>
                        {
                            var notEnoughResourcesInitializer = UIManager.onGetPanelReference(UiPanel.NotEnoughResourcesPopup).GetComponent<MireTra.NotEnoughResourcesInitializer>();
                            // The popup is opened with the missing list before it is shown.
                            notEnoughResourcesInitializer.Open(resources, true,
                                () =>
                                {
                                    GameState.Get().GetCure(resourceToDonate, tmpGoal, EconomySource.StoryDonate);
                                    StoryNotificationCenter.Instance.donateItemActionEvent.Invoke(new ActionEventItemArgs(StoryAction.StoryActionType.DONATE, StoryAction.StoryActionSubject.RESOURCE, resourceToDonate, tmpGoal, null, null));
                                    IItemViewHolder<QuestsTaskPanelData, QuestsTaskPanelUI> viewToUpdate = dialoguePopupController.GetTasksScrollPanelManager().GetView(index);
                                    if (viewToUpdate != null)
                                    {
                                        taskData.viewStrategy = new CompletedQuestsTaskPanelViewStrategy();
                                        viewToUpdate.Initialize(taskData);
                                    }
                                }, null, () => { });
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
                    int tmpGoal = cachedGoal;
                    // Only the exact tag "ANY_COIN_SOURCE" is paid in coins; every other currency
                    // tag is paid in diamonds.
                    if (string.Equals(item.Tag, "ANY_COIN_SOURCE"))
                    {
                        // With enough coins, the goal is removed and the row is redrawn as
                        // completed. Otherwise the shortfall is shown: goal 500 with 320 coins
                        // reports 180 missing.
                        if (GameState.Get().CoinAmount >= tmpGoal)
                        {
                            GameState.Get().RemoveCoins(tmpGoal, EconomySource.StoryDonate, true);
                            StoryNotificationCenter.Instance.donateCurrencyActionEvent.Invoke(new ActionEventTagArgs(StoryAction.StoryActionType.DONATE, StoryAction.StoryActionSubject.CURRENCY, tmpGoal, "ANY_COIN_SOURCE", null, null));
                            // -1 is the parameter default and means no row to redraw; the coins
                            // are still removed and the event still raised.
                            if (index != -1)
                            {
                                IItemViewHolder<QuestsTaskPanelData, QuestsTaskPanelUI> viewToUpdate = dialoguePopupController.GetTasksScrollPanelManager().GetView(index);
                                if (viewToUpdate != null)
                                {
                                    taskData.viewStrategy = new CompletedQuestsTaskPanelViewStrategy();
                                    viewToUpdate.Initialize(taskData);
                                }
                            }
                        }
                        else
                        {
                            List<IMissingResource> missing = new List<IMissingResource>();
                            missing.Add(new MissingCoin(tmpGoal - GameState.Get().CoinAmount, MissingResoucesCategory.QuestDonation.ToString(), string.Empty));
                            var notEnoughResourcesInitializer = UIManager.onGetPanelReference(UiPanel.NotEnoughResourcesPopup).GetComponent<MireTra.NotEnoughResourcesInitializer>();
                            notEnoughResourcesInitializer.Open(missing, false,
                                () => {});
                            UIManager.onShowPanel(UiPanel.NotEnoughResourcesPopup);
                        }
                    }
                    else
                    {
                        // Diamond payment follows the same steps as coins, but the event carries
                        // the item's own tag.
                        if (GameState.Get().DiamondAmount >= tmpGoal)
                        {
                            GameState.Get().RemoveDiamonds(tmpGoal, EconomySource.StoryDonate, true);
                            StoryNotificationCenter.Instance.donateCurrencyActionEvent.Invoke(new ActionEventTagArgs(StoryAction.StoryActionType.DONATE, StoryAction.StoryActionSubject.CURRENCY, tmpGoal, item.Tag, null, null));
                            if (index != -1)
                            {
                                IItemViewHolder<QuestsTaskPanelData, QuestsTaskPanelUI> viewToUpdate = dialoguePopupController.GetTasksScrollPanelManager().GetView(index);
                                if (viewToUpdate != null)
                                {
                                    taskData.viewStrategy = new CompletedQuestsTaskPanelViewStrategy();
                                    viewToUpdate.Initialize(taskData);
                                }
                            }
                        }
                        else
                        {
                            // When diamonds are short, nothing is deducted and the row stays as it
                            // is; the IAP funnel is set before the shop opens at its diamonds
                            // section.
                            AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.MissingDiamonds; 
                            UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>().Open(
                                section: IAPShopSection.sectionDiamonds,
                                onExit: () => { },
                                refreshCounter: true);
                            UIManager.onShowPanel(UiPanel.IAPShopPopup);
                        }
                    }
                };
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only STORY_NAME_TAG items get a button, which opens the character name popup for the
        /// item's tag. The popup's completion callback redraws the row as completed. Other types
        /// return false without touching taskData.
        /// </summary>
        private bool SetFillTaskView(QuestsTaskPanelData taskData, StoryActionItem item, int goal, int index = -1)
        {
            if (item.ItemType == StoryActionItem.StoryActionItemType.STORY_NAME_TAG)
            {
                taskData.viewStrategy = new ButtonQuestsTaskPanelViewStrategy();
                taskData.onPanelButtonClick = () =>
                {
                    CharacterNamePopupInitializer namePopup = UIManager.onGetPanelReference(UiPanel.StoryCharacterNamePopup).GetComponent<CharacterNamePopupInitializer>();
                    namePopup.Initialize(item.Tag,
                        () =>
                        {
                            if (index != -1)
                            {
                                IItemViewHolder<QuestsTaskPanelData, QuestsTaskPanelUI> viewToUpdate = dialoguePopupController.GetTasksScrollPanelManager().GetView(index);
                                if (viewToUpdate != null)
                                {
                                    taskData.viewStrategy = new CompletedQuestsTaskPanelViewStrategy();
                                    viewToUpdate.Initialize(taskData);
                                }
                            }
                        });
                    UIManager.onShowPanel(UiPanel.StoryCharacterNamePopup);
                };
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the talk buttons for dialogues[currentId], one button per answer in answer
        /// order. The panel stays hidden while buttons are added and is reactivated a frame later
        /// by ShowButtons.
        /// </summary>
        private void SetAnswerButtons(List<StoryChapterDialogue> dialogues, int currentId)
        {
            dialoguePopupController.GetTalkButtonsPanelManager().SetScrollPanelActive(false);
            
            dialoguePopupController.GetTalkButtonsPanelManager().ClearScroll();
            List<StoryChapterDialogueAnswer> answers = dialogues[currentId].Answers;
            for (int i = 0; i < answers.Count; i++)
            {
                switch (answers[i].Action)
                {
                    case StoryChapterDialogueAnswer.ChapterDialogueAnswerType.ACCEPT:
                        TalkButtonPanelData accept = new TalkButtonPanelData()
                        {
                            buttonData = new ButtonUI2Data()
                            {
                                buttonText = ReplaceStoryCharacterName(answers[i].Answer),
                                onClick = () =>
                                {
                                    // The chapter state is read when the button is clicked, not
                                    // when it is built.
                                    switch (currentStoryChapter.GetCurrentChapterState())
                                    {
                                        case StoryChapterState.StoryChapterStateType.Intro:
                                            NotificationCenter.Instance.ChapterAccepted.Invoke(new ChapterStoryEventArgs(currentStoryChapter,-1,false,-1));
                                            // On Intro, the chapter is opened and the popup
                                            // rebuilt through InitChapterTalk, which reads the
                                            // chapter state again and picks its mode anew.
                                            ReferenceHolder.Get().storyController.OpenChapter(currentStoryChapter);
                                            InitChapterTalk(currentStoryChapter);
                                            break;
                                        case StoryChapterState.StoryChapterStateType.Thx:
                                            // On Thx, the popup closes before the reward box
                                            // opens; FinishChapter runs only from the reward's
                                            // collected callback.
                                            Exit();
                                            CollectChapterReward(currentStoryChapter,
                                                () =>
                                                {
                                                    ReferenceHolder.Get().storyController.FinishChapter(currentStoryChapter);
                                                });
                                            break;
                                        default:
                                            Exit();
                                            // Any other state closes the popup and moves the
                                            // chapter to its next state.
                                            currentStoryChapter.NextState();
                                            break;
                                    }
                                },
                                isGrayscale = false
                            },
                            viewStrategy = new TalkButtonPanelViewStrategy(),
                            isNegative = false,
                            showDelay = GetAnswerButtonShowDelay(i)
                        };
                        dialoguePopupController.GetTalkButtonsPanelManager().AddView(accept);
                        break;
                    case StoryChapterDialogueAnswer.ChapterDialogueAnswerType.DECLINE:
                        // A local copy pins the decline callback to this chapter, even if
                        // currentStoryChapter is replaced later.
                        StoryChapter declineChapter = currentStoryChapter;
                        // Uses the same tutorial gate as the confirm button: when inactive, there
                        // is no handler and the button is grayscale.
                        bool tutActive = TutorialValues_MBF.IsQuestsStartButtonActive(currentStoryChapter.Code);
                        TalkButtonPanelData decline = new TalkButtonPanelData()
                        {
                            buttonData = new ButtonUI2Data()
                            {
                                buttonText = ReplaceStoryCharacterName(answers[i].Answer),
                                onClick = tutActive ? () =>
                                {
                                    // Declining marks the current state's dialogues as unseen,
                                    // leaves dialogue mode, refreshes the state and closes the
                                    // popup.
                                    declineChapter.SetAllDialoguesInCurrentStateAsUnseen();
                                    declineChapter.SetDialogueMode(false);
                                    declineChapter.RefreshCurrentState(true);
                                    Exit();
                                } : (UnityAction)null,
                                isGrayscale = !tutActive
                            },
                            viewStrategy = new TalkButtonPanelViewStrategy(),
                            isNegative = true,
                            showDelay = GetAnswerButtonShowDelay(i)
                        };
                        // The decline data is always built but added only when the dismiss
                        // condition holds. Delays still follow the answer index, so a skipped
                        // decline leaves a gap in the timing.
                        if (TutorialConditions_MBF.IsFulfilled(new CanDismissStoryChapterTutorialCondition()))
                            dialoguePopupController.GetTalkButtonsPanelManager().AddView(decline);
                        break;
                    default:
                        // Any other answer type steps to the next dialogue entry. It expects
                        // dialogues to hold an entry at currentId + 1, shows that entry's question
                        // and rebuilds the buttons by calling this method again.
                        TalkButtonPanelData betweenData = new TalkButtonPanelData()
                        {
                            buttonData = new ButtonUI2Data()
                            {
                                buttonText = ReplaceStoryCharacterName(answers[i].Answer),
                                onClick = () =>
                                {
                                    dialoguePopupController.GetStaffSpeechBubble().SetSpeechBubbleAnimated(ReplaceStoryCharacterName(dialogues[currentId + 1].Question));
                                    SetAnswerButtons(dialogues, currentId + 1);
                                },
                                isGrayscale = false
                            },
                            viewStrategy = new TalkButtonPanelViewStrategy(),
                            isNegative = false,
                            showDelay = GetAnswerButtonShowDelay(i)
                        };
                        dialoguePopupController.GetTalkButtonsPanelManager().AddView(betweenData);
                        break;
                }
            }
            
            // The coroutine undoes the deactivation at the start of this method.
            StartCoroutine(ShowButtons());
        }

        /// <summary>
        /// Compares the medicine count held with the requested amount and calls exactly one
        /// callback, synchronously. For example, amount 5 with 3 held gives one missing entry of 2
        /// and calls onResourceMissing; with 7 held, the existing list records 7 and
        /// onResourceAvailable runs.
        /// </summary>
        private void UseResourceToDonate(MedicineDatabaseEntry med, int amount, ActionResourceUse onResourceAvailable, ActionResourceUse onResourceMissing)
        {
            List<IMissingResource> missingResources = new List<IMissingResource>();
            List<IMissingResource> existingResources = new List<IMissingResource>();
            {
                int goal = amount;
                int inBackpack = GameState.Get().GetCureCount(med.GetMedicineRef());
                if (goal > inBackpack)
                {
                    missingResources.Add(new MissingMedicine(med, goal - inBackpack, MissingResoucesCategory.QuestDonation.ToString(), string.Empty));
                }
                else
                {
                    existingResources.Add(new MissingMedicine(med, inBackpack, MissingResoucesCategory.QuestDonation.ToString(), string.Empty));
                }
            }

            if (missingResources.Count > 0)
            {
                onResourceMissing(missingResources);
            }
            else
            {
                onResourceAvailable(existingResources);
            }
        }

        private IEnumerator ShowButtons()
        {
            // yield null defers reactivation by one frame after the buttons were added.
            yield return null;
            dialoguePopupController.GetTalkButtonsPanelManager().SetScrollPanelActive(true);
        }

        public override void Exit()
        {
            // Badges are refreshed before the dialogue panel closes.
            BadgeNotificationCenter.onBadgeRefreshDemand.Invoke();
            UIManager.onClosePanel(UiPanel.DialoguePopup);
        }

        string ReplaceStoryCharacterName(string text)
        {
            // Each saved key is replaced in turn. A replacement value that contains a later key is
            // replaced again; a null or empty dictionary returns the text as it was.
            var savedNames = ReferenceHolder.Get().storyController.GetAllSavedCharacterNames();
            if (savedNames != null && savedNames.Count > 0)
            {
                foreach (var pair in savedNames)
                {
                    text = text.Replace(pair.Key, pair.Value);
                }
            }

            return text;
        }

        private float GetAnswerButtonShowDelay(int buttonId)
        {
            float showDelay = showAnswerButtonsDelay.Value;
            
            // Delay grows linearly with the answer's position, not with the number of buttons
            // actually added.
            showDelay += buttonId * showAnswerButtonsInterval.Value; //add interval to button index
            return showDelay;
        }
        
        /// <summary>
        /// Opens the reward box for the chapter and runs the save action once the reward is collected
        /// </summary>
        /// <param name="chapter">Chapter object</param>
        private void CollectChapterReward(StoryChapter chapter, System.Action onSaveAction)
        {
            BoxOpeningScreenInitializer openBoxPop = UIManager.onGetPanelReference(UiPanel.OpenBoxPopupNew).GetComponent<BoxOpeningScreenInitializer>();
            // GetReward receives two callbacks. The first raises the reward-collected event and
            // then runs onSaveAction if one was given. The second raises the player to level 4,
            // but only for one hard-coded chapter code.
            openBoxPop.Open(chapter.GetReward(() =>
                    {
                        NotificationCenter.Instance.ChapterRewardCollected.Invoke(new ChapterStoryEventArgs(chapter,-1,false,-1));
                        if (onSaveAction != null)
                            onSaveAction();
                    },() =>
                    {
                        if (chapter.Code.Equals("josh_c1_lvl3"))
                        {
                            GameState.Get().LevelTo(4,EconomySource.Lvl3LastStepCompleted);
                        }
                    }), null, false);

            // The box panel is opened with its reward data before it is shown.
            UIManager.onShowPanel(UiPanel.OpenBoxPopupNew);
        }
        
        /// <summary>
        /// Tutorial only
        /// </summary>
        public GameObject GetTaskPanel(int taskIndex)
        {
            // Walks the task views in enumeration order and returns the one at taskIndex; an index
            // that is negative or past the end returns null.
            int index = 0;
            var viewList = dialoguePopupController.GetTasksScrollPanelManager().GetViews();
            foreach (var view in viewList)
            {
                if (taskIndex == index)
                {
                    return view.gameObject;
                }

                index++;
            }

            return null;
        }
        
        /// <summary>
        /// Tutorial only
        /// </summary>
        public GameObject GetAcceptButton()
        {
            // Returns the first talk button not marked negative, which can be an accept button or
            // a step-to-next-dialogue button; decline buttons are the only ones marked negative.
            var views = dialoguePopupController.GetTalkButtonsPanelManager().GetViews();
            foreach (var view in views)
            {
                if (!view.data.isNegative)
                {
                    return view.gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// Callback type used by UseResourceToDonate for both the available and the missing case.
        /// </summary>
        private delegate void ActionResourceUse(List<IMissingResource> resources);
    }
}
