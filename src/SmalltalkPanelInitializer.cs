/*
 * Drives the small-talk panel for the diagnostic room that is selected. Initialize shows either a
 * waiting countdown or a ready button, and RefreshTimer switches to ready once the room allows it.
 * Opening advances the counters and picks the next unfinished chapter small talk, or a random
 * default one. It then sends story and analytics events, fills hidden bubbles and reveals them one
 * by one in a coroutine, after which a tap on the map closes the panel. Close stops the reveal,
 * rebuilds the waiting or ready view, and stops listening for other panels.
 */
using System.Collections.Generic;
using UnityEngine;
using MyBeautyFactory;
using IsoEngine;
using MovementEffects;
using Hospital;
using I2.Loc;

public class SmalltalkPanelInitializer : MonoBehaviour
{
    [SerializeField]
    private SmalltalkPanelController smalltalkPanelController = null;
    [SerializeField]
    private Animator timerAnimator = null;
    /// <summary>
    /// Seconds between revealing one bubble and the next in ShowDelay.
    /// </summary>
    [SerializeField]
    private float showDelay = 0.55f;
    /// <summary>
    /// Handle of the running bubble-reveal coroutine. Every path that kills it also sets it to
    /// null.
    /// </summary>
    private IEnumerator<float> smallTalkCoroutineShow;
    private DiagnosticRoom room;
    /// <summary>
    /// Stops RefreshTimer from rebuilding the ready view on every tick. Reset clears only the
    /// IsSmallTalkReady property, so this field is cleared separately in Initialize and Close.
    /// </summary>
    private bool isSmallTalkReady = false;
    public bool IsSmallTalkOpen
    {
        get;
        private set;
    }
    public bool IsSmallTalkReady
    {
        get;
        private set;
    }
    public IDiagnosePatient Patient 
    { 
        get; 
        private set; 
    }
    /// <summary>
    /// Localization keys for the panel title in the waiting and ready states.
    /// </summary>
    const string TITLE_WAITING_KEY = "CHITCHAT_TITLE_WAITING";
    const string TITLE_READY_KEY = "CHITCHAT_TITLE_READY";

    public void Initialize(IDiagnosePatient patient, DiagnosticRoom room)
    {
        // Reset comes first so a reveal coroutine or map tap action left from an earlier room
        // cannot act on this one.
        Reset();

        this.room = room;
        Patient = patient;
        isSmallTalkReady = false;

        // Nothing is shown below the unlock level.
        if (AlgorithmHolder.GetSmallTalkUnlockLevel() <= GameState.Get().actualLevel)
        {
            if(room != null && room.currentPatient != null)
            {
                int totalSmallTalkCount = GetTotalSmallTalkCount();

                if (totalSmallTalkCount < 1)
                {
                    return;
                }

                // With a total of 1, a room whose counter is 0 shows the waiting view while
                // TimeTillLastSmallTalk is above 0, and the ready view once it reaches 0 or below.
                // A counter of 1 or more sets no view at all.
                if (room.SmallTalkCounter < totalSmallTalkCount)
                {
                    if (room.TimeTillLastSmallTalk > 0)
                    {
                        SetSmallTalkCount();
                    }
                    else
                    {
                        isSmallTalkReady = true;
                        SetSmallTalkReady();
                    }
                }
            }       
        }
    }

    /// <summary>
    /// Opens the small talk directly, without the waiting or ready step. It subscribes first so
    /// that any other panel shown afterwards closes this one.
    /// </summary>
    public void InitializeOnOpen(IDiagnosePatient patient, DiagnosticRoom room)
    {
        Reset();
        SubscribeClose();

        this.room = room;
        Patient = patient;

        if (AlgorithmHolder.GetSmallTalkUnlockLevel() <= GameState.Get().actualLevel)
        {
            if (room != null && room.currentPatient != null)
            {
                if(GetTotalSmallTalkCount() < 1)
                {
                    return;
                }

                ActionOpenSmallTalk(room);
            }
        }
    }

    public void Exit()
    {
        // Clears state and notifies listeners, but does not call UIManager.onClosePanel or
        // unsubscribe as Close does.
        Reset();
        NotificationCenter.Instance.SmallTalkClosed.Invoke(new BaseNotificationEventArgs());
    }

    public void Reset()
    {
        // Restores the default map tap action that ShowDelay replaced with Close.
        HospitalAreasMapController.Map.ResetOnPressAction();

        if (smallTalkCoroutineShow != null)
        {
            Timing.KillCoroutine(smallTalkCoroutineShow);
            smallTalkCoroutineShow = null;
        }
        IsSmallTalkReady = false;
        IsSmallTalkOpen = false;
        smalltalkPanelController.SetCloseInfoObjectActive(false);
    }

    private void SetSmallTalkCount()
    {
        SmalltalkPanelData smalltalkPanelData = new SmalltalkPanelData
        {
            viewStrategy = new WaitingSmalltalkPanelViewStrategy(),
            currentNumber = room.SmallTalkCounter,
            totalNumber = GetTotalSmallTalkCount(),
            title = ScriptLocalization.Get(TITLE_WAITING_KEY),
            startButtonData = new ButtonUI2Data
            {
                onClick = () =>
                {
                    // In the waiting state, the greyed button only plays the timer's "active"
                    // animation and does not open anything.
                    if(timerAnimator != null)
                    {
                        timerAnimator.SetTrigger("active");
                    }
                },
                isGrayscale = true
            },
            talkCloseButtonAction = null
        };

        // The cast drops the fraction of the remaining time, so 12.9 is formatted as 12.
        smalltalkPanelController.GetSmalltalkTimer().text = SimpleUI.TimeHelper.GetFormattedShortTime((int)room.TimeTillLastSmallTalk);
        smalltalkPanelController.Initialize(smalltalkPanelData);
    }

    private void SetSmallTalkReady()
    {
        int totalNumber = GetTotalSmallTalkCount();

        SmalltalkPanelData smalltalkPanelData = new SmalltalkPanelData
        {
            viewStrategy = new AvailableSmalltalkPanelViewStrategy(),
            currentNumber = room.SmallTalkCounter,
            totalNumber = totalNumber,
            isLastChitchat = false,
            title = ScriptLocalization.Get(TITLE_READY_KEY),
            startButtonData = new ButtonUI2Data()
            {
                onClick = () =>
                {
                    // The lambda reads the room field when the button is clicked, not when the
                    // data is built.
                    ActionOpenSmallTalk(room);
                }
            },
            talkCloseButtonAction = null
        };

        smalltalkPanelController.Initialize(smalltalkPanelData);
        // Asks badges to refresh, because a small talk has just become available.
        BadgeNotificationCenter.onBadgeRefreshDemand.Invoke();

    }

    private void SetSmallTalkOpen()
    {
        // A reveal still running from an earlier opening is stopped, and the old bubbles are
        // cleared, before new ones are added.
        if (smallTalkCoroutineShow != null)
        {
            Timing.KillCoroutine(smallTalkCoroutineShow);
            smallTalkCoroutineShow = null;
        }

        smalltalkPanelController.GetSmalltalkBubblesManager().ClearScroll();

        Hospital.SmallTalks.SmallTalk smallTalk = null;

        var chapter = ReferenceHolder.Get().storyController.GetOpenChapter(room.GetRoomInfo().StoryCharacter);
        
       if(chapter != null)
        {
            List<Hospital.SmallTalks.SmallTalk> chapterSmallTalks = ReferenceHolder.Get().storyController.GetAllSmallTalkWithChapterTags(chapter.Tags);
            if(chapterSmallTalks != null && chapterSmallTalks.Count > 0)
            {
                if (chapter.SmallTalksCompletedNames.Count > 0)
                {
                    // Removing an item moves the next item into index i, so i is decreased to
                    // check that index again instead of skipping it.
                    for (int i = 0; i < chapterSmallTalks.Count; i++)
                    {
                        if (chapter.SmallTalksCompletedNames.Contains(chapterSmallTalks[i].Name))
                        {
                            chapterSmallTalks.RemoveAt(i);
                            i--;
                        }
                    }  
                }
                // The first unfinished chapter small talk is used and marked completed, so the
                // next opening moves on to the next one.
                if (chapterSmallTalks.Count > 0)
                {
                    smallTalk = chapterSmallTalks[0];
                    chapter.SetSmallTalkAsCompleted(smallTalk.Name);
                }
            }
        }

        // When there is no open chapter or no unfinished small talk, a random small talk with the
        // default tag is used instead.
        if(smallTalk == null)
        {
            smallTalk = ReferenceHolder.Get().storyController.GetRandomSmallTalkWithTag(Hospital.SmallTalks.SmallTalkTag.Default_small_talk, true);
        }

        // If no small talk is found, no panel, events or notification follow. The counters updated
        // in ActionOpenSmallTalk stay updated.
        if (smallTalk != null)
        {
            int totalSmallTalkCount = GetTotalSmallTalkCount();

            //Story management
            StoryNotificationCenter.Instance.interactActionEvent.Invoke(new ActionEventTagArgs(Hospital.Story.Actions.StoryAction.StoryActionType.INTERACT, Hospital.Story.Actions.StoryAction.StoryActionSubject.SMALL_TALK, 1,
                "ANY_TREATMENT_ROOM"));
            // Each event is sent twice: once with the shared "ANY_TREATMENT_ROOM" tag and once
            // with this room's own tag, so goals of either kind receive it.
            StoryNotificationCenter.Instance.interactActionEvent.Invoke(new ActionEventTagArgs(Hospital.Story.Actions.StoryAction.StoryActionType.INTERACT, Hospital.Story.Actions.StoryAction.StoryActionSubject.SMALL_TALK, 1, room.Tag));
            // The counter is read after ActionOpenSmallTalk has called room.UpdateSmallTalk. When
            // it equals the total, the SMALL_TALK_LAST events are sent as well.
            if (room.SmallTalkCounter == totalSmallTalkCount)
            {
                StoryNotificationCenter.Instance.interactActionEvent.Invoke(new ActionEventTagArgs(Hospital.Story.Actions.StoryAction.StoryActionType.INTERACT, Hospital.Story.Actions.StoryAction.StoryActionSubject.SMALL_TALK_LAST, 1,
                    "ANY_TREATMENT_ROOM"));
                StoryNotificationCenter.Instance.interactActionEvent.Invoke(new ActionEventTagArgs(Hospital.Story.Actions.StoryAction.StoryActionType.INTERACT, Hospital.Story.Actions.StoryAction.StoryActionSubject.SMALL_TALK_LAST, 1, room.Tag));
            }
            AnalyticsController.instance.ReportSmallTalk(room, totalSmallTalkCount);
            
            SmalltalkPanelData smalltalkPanelData = new SmalltalkPanelData
            {
                viewStrategy = new DialogueSmalltalkPanelViewStrategy(),
                startButtonData = new ButtonUI2Data(),
                currentNumber = room.SmallTalkCounter,
                totalNumber = totalSmallTalkCount,
                worldPosition = room.GetMachineObject().transform.position + new Vector3(room.HalfSize.x, 0, room.HalfSize.y),
                talkCloseButtonAction = () =>
                {
                    Close();
                }
            };

            SmallTalkBubblesManager bubblesManager = smalltalkPanelController.GetSmalltalkBubblesManager();
            StoryCharacterInfo storyCharacterInfo = ResourcesHolder.Get().storyCharactersDatabase.GetStoryCharacterInfo(room.GetRoomInfo().StoryCharacter);
            
            if(smallTalk.Answers != null && smallTalk.Answers.Count > 0)
            {
                for (int i = 0; i < smallTalk.Answers.Count; i++)
                {
                    // Lines spoken by the story character use the staff bubble and that
                    // character's avatar. Every other line uses a customer bubble.
                    bool isStaff = smallTalk.Answers[i].Person == Hospital.SmallTalks.SmallTalkAnswer.AnswerPerson.CHARACTER;

                    SmallTalkBubbleData bubbleData = new SmallTalkBubbleData
                    {
                        bubbleText = smallTalk.Answers[i].Sentence,
                        isStaff = isStaff,
                    };

                    if (isStaff)
                    {
                        bubbleData.viewStrategy = new StaffSmallTalkBubbleViewStrategy();
                        bubbleData.staffAvatarPrefab = storyCharacterInfo.AvatarPrab;
                    }
                    else
                    {
                        bubbleData.viewStrategy = new CustomerTalkBubbleViewStrategy();
                        // With no current patient, the customer bubble keeps no avatar data or
                        // prefab.
                        if (room.currentPatient != null)
                        {
                            HospitalCharacterInfo patientInfo = room.currentPatient.GetHospitalCharacterInfo();
                            bubbleData.customerAvatarData = patientInfo.GetCustomerAvatarData(onlyUnlockedClothes: false);
                            if (patientInfo.Sex == (int)CharacterGenerator.Sex.Female)
                            {
                                bubbleData.customerAvatarPrefab = ResourcesHolder.Get().FemaleCustomerAvatar;
                            }
                            else
                            {
                                bubbleData.customerAvatarPrefab = ResourcesHolder.Get().MaleCustomerAvatar;
                            }
                            
                            // A patient with two or more beauty pack elements is shown as premium.
                            // With exactly one, it is not.
                            bubbleData.customerAvatarData.isPremium = patientInfo.GetAllBeautyPackElementIDs().Count > 1;
                        }
                    }

                    bubblesManager.AddView(bubbleData);
                    // Each new bubble is hidden as soon as it is added, so ShowDelay can reveal
                    // them in order.
                    var bubbleController = GetSmallTalkBubbleController(bubblesManager, bubblesManager.GetViewSize() - 1);
                    if(bubbleController != null)
                    {
                        bubbleController.SetBubbleVisibilityState(false);
                    }
                    
                }
                bubblesManager.SetScrollPanelActive(true);
            }

            smalltalkPanelController.Initialize(smalltalkPanelData);
            // Showing SmallTalkUI does not close this panel, because CloseOnShowOtherPopup ignores
            // that panel.
            UIManager.onShowPanel(UiPanel.SmallTalkUI);
            // The count is taken after every bubble is added, so the coroutine reveals all of
            // them.
            smallTalkCoroutineShow = Timing.RunCoroutine(ShowDelay(bubblesManager, bubblesManager.GetViewSize()));
            NotificationCenter.Instance.SmallTalkOpened.Invoke(new BaseNotificationEventArgs());
        }
    }

    public void Close()
    {
        SoundsController.Instance.PlayAddResourceInProdiction();
        if (smallTalkCoroutineShow != null)
        {
            Timing.KillCoroutine(smallTalkCoroutineShow);
            smallTalkCoroutineShow = null;
        }

        // The ready flag is cleared so the Initialize call below, and later RefreshTimer calls,
        // can build the ready view again.
        isSmallTalkReady = false;
        NotificationCenter.Instance.SmallTalkClosed.Invoke(new BaseNotificationEventArgs());

        if (room != null && room.currentPatient != null)
        {
            // Initialize calls Reset itself and then rebuilds the waiting or ready view for the
            // same room.
            Initialize(Patient, room);
        }
        else
        {
            Reset();
        }

        UIManager.onClosePanel(UiPanel.SmallTalkUI);
        NotificationCenter.Instance.SmallTalkClosed.Invoke(new BaseNotificationEventArgs());
        UnsubscribeClose();
    }

    private void CloseOnShowOtherPopup(UiPanel panel)
    {
        // Any other panel being shown closes the small talk.
        if(panel != UiPanel.SmallTalkUI)
        {
            Close();
        }
    }

    private void SubscribeClose()
    {
        // Removing the handler before adding it keeps it subscribed only once, even if
        // SubscribeClose runs several times. Removing a handler that is not subscribed does
        // nothing.
        UIManager.onShowPanel -= CloseOnShowOtherPopup;
        UIManager.onShowPanel += CloseOnShowOtherPopup;
    }

    private void UnsubscribeClose()
    {
        UIManager.onShowPanel -= CloseOnShowOtherPopup;
    }

    private int GetTotalSmallTalkCount()
    {
        // The tutorial check always returns false, so the total is 1 when the room has a current
        // patient and 0 otherwise.
        if(CheckIsTutorialSmallTalk())
        {
            return 1;
        }

        if(room == null || room.currentPatient == null)
        {
            return 0;
        }

        return 1;
    }

    private void ActionOpenSmallTalk(DiagnosticRoom room)
    {
        SoundsController.Instance.PlayZip();
        int totalSmallTalkCount = GetTotalSmallTalkCount();
        // The open flag, the room update and the global counter are all set before
        // SetSmallTalkOpen, which reads room.SmallTalkCounter.
        IsSmallTalkOpen = true;
        room.UpdateSmallTalk(totalSmallTalkCount);

        GameState.Get().SmallTalkCounter++;
        SetSmallTalkOpen();

        // The camera moves to the room's position plus a fixed offset of (5, 0, -2).
        Vector3 vector3WithOffsetToMiddleOfRoom = room.GetActualGameObject().transform.position + new Vector3(5, 0, -2);
        ReferenceHolder.Get().engine.MainCamera.SmoothMoveToPoint(vector3WithOffsetToMiddleOfRoom, 1.2f, false, false, 7f);
    }

    public void RefreshTimer()
    {
        if(room != null && room.currentPatient != null)
        {
            // The ready view is built only once, when the room first reports it can start. Later
            // calls fall through to the else branch and rewrite the timer text.
            if(room.IsSmallTalkReadyToStart() == true && !isSmallTalkReady)
            {
                isSmallTalkReady = true;
                SetSmallTalkReady();
            }
            else
            {
                int currentTimer = (int)room.TimeTillLastSmallTalk;
                smalltalkPanelController.GetSmalltalkTimer().text = SimpleUI.TimeHelper.GetFormattedShortTime(currentTimer);
            }
        }
    }

    private bool CheckIsTutorialSmallTalk()
    {
        return false;
    }

    public IEnumerator<float> ShowDelay(SmallTalkBubblesManager bubbleManager, int size)
    {
        // Bubble i is shown, then the coroutine waits showDelay. With 3 bubbles and 0.55, the last
        // bubble appears at 1.1 seconds and the close hint at 1.65 seconds.
        for (int i = 0; i < size; i++)
        {
            var lastBubble = GetSmallTalkBubbleController(bubbleManager, i);
            if(lastBubble != null)
            {
                lastBubble.SetBubbleVisibilityState(true);
            }
            yield return Timing.WaitForSeconds(showDelay);
        }

        smalltalkPanelController.SetCloseInfoObjectActive(true);
        var mapController = ReferenceHolder.Get().engine.GetMap<HospitalAreasMapController>();
        // After all bubbles are shown, a tap on the map closes the panel. Reset later restores the
        // default tap action.
        mapController.ChangeOnPressType((Vector2i x) =>
        {
            Close();
        });
    }

    private SmallTalkBubbleController GetSmallTalkBubbleController(SmallTalkBubblesManager bubbleManager, int index)
    {
        var view = bubbleManager.GetView(index);
        // Returns null for an empty slot or for a view that is not a bubble controller, so callers
        // check for null before using it.
        if(view != null && view is SmallTalkBubbleController)
        {
            return view as SmallTalkBubbleController;
        }

        return null;
    }
}
