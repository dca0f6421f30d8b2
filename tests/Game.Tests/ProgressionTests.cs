using System.Linq;
using Hospital;
using Hospital.Story;
using MyBeautyFactory;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Progression through the game's own paths in the started game: the bundled story, the daily reward,
    /// the level-up screen and the linear tutorial.
    /// </summary>
    public class ProgressionTests
    {
        [Fact]
        public void TheBundledStoryLoadsItsCharactersAndChapters()
        {
            TestGame.StartToMainScene();

            StoryController story = ReferenceHolder.Get().storyController;
            Assert.True(story.HasChapterLoaded());
            Assert.NotEmpty(story.GetStoryCharacter(StoryCharacter.StoryCharacterTag.massage_character).GetChapters());
        }

        [Fact]
        public void CollectingTheDailyRewardAddsTheDaysCoinsAndMovesToTheNextDay()
        {
            TestGame.StartToMainScene();
            TestGame.PastTheTutorial(); // the popup waits for a screen free of the tutorial's dialogues
            GameState state = GameState.Get();
            state.LevelTo(3, EconomySource.Compromised); // the calendar unlocks at level 3
            CalendarController.Instance.Initialize(new Hospital.Save());
            TestGame.Until(() => CalendarController.Instance.IsRewardToClaim(), 300);
            CloseTheLevelUpScreen(); // and of the level-up screen
            TestGame.Until(() => UIManager.isPanelOnStack(UiPanel.DailyRewardPopup), 300);
            int coins = state.CoinAmount;

            DailyRewardPopupData day = UIManager.onGetPanelReference(UiPanel.DailyRewardPopup).GetComponentInChildren<DailyRewardPopupController>(true).data;
            Assert.True(day.coinsAmount > 0); // day1 of src/Resources/calendar_config.json: a part of the small coin package

            TestGame.Tap(Field<ButtonUI>(UIManager.onGetPanelReference(UiPanel.DailyRewardPopup).GetComponentInChildren<DailyRewardPopupUI>(true), "collectButton"));
            CollectTheRewardSummary();

            Assert.Equal(coins + day.coinsAmount, state.CoinAmount);
            Assert.Equal(CalendarConfig.Days.day2, CalendarController.Instance.synchronizer.data.CurrentDayClaimKey);
            Assert.False(CalendarController.Instance.IsRewardToClaim());
        }

        [Fact]
        public void ALevelUpCardShowsItsTooltipWhileHeldClosingTheScreenRaisesTheCloseEventAndPaysTheGiftItsPreviewShowed()
        {
            TestGame.StartToMainScene();
            TestGame.PastTheTutorial(); // the level-up screen waits for a screen free of the tutorial's dialogues
            GameObject screen = UIManager.onGetPanelReference(UiPanel.LevelUpScreen);
            TestGame.Tap(TestGame.Field<ButtonUI>(UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>(), "levelButton")); // the HUD's preview of level 2
            string previewedGift = screen.GetComponentsInChildren<UnlockedFeaturePanelUI>().Select(card => TestGame.Field<TMPro.TextMeshProUGUI>(card, "giftItemAmount").text).Single(amount => amount != ""); // its gift card's
            TestGame.Tap(System.Array.Find(screen.GetComponentsInChildren<ButtonUI>(), b => b.name == "closeButton"));
            int closedAt = 0;
            System.Action<int> onClose = level => closedAt = level;
            LevelUpScreenInitializer.OnLevelUpPopupClose += onClose;
            try
            {
                int coins = GameState.Get().CoinAmount;
                GameState.Get().LevelTo(2, EconomySource.Compromised);
                TestGame.Until(() => UIManager.isPanelOnStack(UiPanel.LevelUpScreen), 300);
                TMPro.TextMeshProUGUI hudLevel = System.Array.Find(UIManager.onGetPanelReference(UiPanel.MainUI).GetComponentsInChildren<TMPro.TextMeshProUGUI>(true), t => t.name == "levelLabel");
                TestGame.Until(() => hudLevel.text == "2", 60); // once the HUD's experience bar has filled
                TouchHandler card = UIManager.onGetPanelReference(UiPanel.LevelUpScreen).GetComponentInChildren<TouchHandler>();
                Input.Press(card.transform.position);
                card.OnPointerDown(new PointerEventData(EventSystem.current)); // as the event system hands the press to the card under it
                TestGame.Step(30);
                GameObject tooltip = TestGame.Field<ToolTipBaseUI>(ToolTipController.Instance, "currentToolTip").gameObject;
                Assert.True(tooltip.activeSelf); // shown while held
                Input.Release();
                card.OnPointerUp(new PointerEventData(EventSystem.current));
                TestGame.Step(1);
                Assert.False(tooltip.activeSelf);

                TestGame.Tap(System.Array.Find(UIManager.onGetPanelReference(UiPanel.LevelUpScreen).GetComponentsInChildren<ButtonUI>(), b => b.name == "continueButton"));

                Assert.Equal(2, closedAt);
                Assert.False(UIManager.isPanelOnStack(UiPanel.LevelUpScreen));
                Assert.Equal(previewedGift, "+" + (GameState.Get().CoinAmount - coins)); // reaching level 2 pays what its preview showed
            }
            finally
            {
                LevelUpScreenInitializer.OnLevelUpPopupClose -= onClose;
            }
        }

        [Fact]
        public void AChapterOpensCountsItsTasksGoesOnAfterARestartGivesItsRewardAndIsSavedAsCompleted()
        {
            TestGame.StartToMainScene();
            TestGame.PastTheTutorial(); // whose waves would serve the room
            DiagnosticRoom room = (DiagnosticRoom)RotatableObjectGenerator.CreateRotatableObject("Massage$(82,62)/North/working/null/", 0f);
            GameState.Get().LevelTo(6, EconomySource.Compromised); // diah_c2_lvl6 of src/Resources/story_fallback.json waits for level 6 and her room
            CloseTheLevelUpScreen();
            GameState.Get().AddResource(ResourceType.Coin, 100, EconomySource.Compromised, false); // for its donation
            TapOnTheHud(StoryCharacter.StoryCharacterTag.massage_character); // Diah's chapter, ready to open: its talk
            TestGame.AnswerTheTutorialDialogue(); // the Intro's "Of course!"
            Treat(room);

            TestGame.Restart(); // the chapter left open is loaded with the save
            TestGame.Until(() => UIManager.isPanelOnStack(UiPanel.DailyRewardPopup), 300); // the day's reward, on each start from level 3
            TestGame.Tap(Field<ButtonUI>(UIManager.onGetPanelReference(UiPanel.DailyRewardPopup).GetComponentInChildren<DailyRewardPopupUI>(true), "collectButton"));
            CollectTheRewardSummary();
            room = (DiagnosticRoom)HospitalAreasMapController.Map.FindRotatableObject("Massage");
            Treat(room);
            Treat(room);
            GameObject diah = UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>().GetStaffScroll().GetCharacterGameObject(StoryCharacter.StoryCharacterTag.massage_character);
            Assert.Contains(diah.GetComponentsInChildren<TaskBadgeController>(), b => Field<GameObject>(b, "checkmark").activeInHierarchy && Field<I2.Loc.Localize>(b, "taskInfoLocalize").GetComponent<TMPro.TextMeshProUGUI>().text == "CHAPTERS/TASK_COMPLETED"); // the treatments' task done
            TapOnTheHud(StoryCharacter.StoryCharacterTag.massage_character); // Diah's portrait opens the chapter's tasks
            StoryPopupInitializer story = UIManager.onGetPanelReference(UiPanel.StoryPopup).GetComponent<StoryPopupInitializer>();
            TestGame.Tap(Field<ButtonUI>(story.GetComponentInChildren<StoryPopupUI>(true), "closeButton"));
            Assert.False(UIManager.isPanelOnStack(UiPanel.StoryPopup));
            TapOnTheHud(StoryCharacter.StoryCharacterTag.massage_character); // opened again, it lists the chapter's two tasks once
            TestGame.Step(1);
            Assert.True(story.GetTaskPanel(1) != null && story.GetTaskPanel(2) == null); // not the first opening's rows, destroyed, before them
            int coins = GameState.Get().CoinAmount;
            TestGame.Tap(Field<ButtonUI>(story.GetTaskPanel(1).GetComponent<QuestsTaskPanelUI>(), "panelButton")); // "Donate 50 coins"
            TestGame.Tap(Field<ButtonUI>(story.GetComponentInChildren<StoryPopupUI>(true), "closeButton"));
            TapOnTheHud(StoryCharacter.StoryCharacterTag.massage_character); // the chapter done
            TestGame.AnswerTheTutorialDialogue(); // Claim
            TapOnTheHud(StoryCharacter.StoryCharacterTag.massage_character);
            TestGame.AnswerTheTutorialDialogue(); // Thx: the reward box opens
            OpenTheRewardBox();
            CollectTheRewardSummary();

            // The chapter box's 30 coins of the database's gift fallback (AlgorithmHolderValuesDatabase.json).
            Assert.Equal(coins - 50 + 30, GameState.Get().CoinAmount);
            Assert.StartsWith("diah_c2_lvl6@", SaveLoadController.Get().CollectSave().Story);
        }

        [Fact]
        public void AChapterTasksHelpButtonStartsItsGuideWhichPointsAtTheTasksRoomAndEndsOnItsTap()
        {
            TestGame.StartToMainScene();
            TestGame.PastTheTutorial();
            DiagnosticRoom room = (DiagnosticRoom)RotatableObjectGenerator.CreateRotatableObject("Massage$(82,62)/North/working/null/", 0f);
            GameState.Get().LevelTo(6, EconomySource.Compromised);
            CloseTheLevelUpScreen();
            TapOnTheHud(StoryCharacter.StoryCharacterTag.massage_character);
            TestGame.AnswerTheTutorialDialogue(); // diah_c2_lvl6's Intro, accepted: the talk lists its tasks
            DialoguePopupController talk = UIManager.onGetPanelReference(UiPanel.DialoguePopup).GetComponent<DialoguePopupController>();

            TestGame.Tap(talk.GetTasksScrollPanelManager().GetViews().First().GetComponent<QuestsTaskPanelUI>().tutorialButton); // "Treat 3 guests in the massage room"
            TestGame.AnswerTheTutorialDialogue(); // diah_c2_t1_treat (src/Resources/tutorial_steps.json)
            TestGame.Step(2);
            Assert.Equal(StepTag.diah_c2_t1_treat_arrow, TutorialController_MBF.Instance.CurrentQuestTutorialSet.CurrentStep.GetStepInfo().StepTag);
            Assert.Same(room.transform, TestGame.Field<GameObject>(TutorialUIController_MBF.Instance, "Indicator").transform.parent);

            room.OnClick(); // where its guests are treated
            Assert.Null(TutorialController_MBF.Instance.CurrentQuestTutorialSet);
            Assert.True(UIManager.isPanelOnStack(UiPanel.ServicePopup));
        }

        [Fact]
        public void ANewPlayerIsLedFromTheFirstRoomAndClientToLevelFourAndFreePlayAndResumesAfterRestarts()
        {
            TestGame.StartToMainScene();
            TutorialController_MBF tutorial = TutorialController_MBF.Instance;
            int coins = GameState.Get().CoinAmount;
            TestGame.AnswerTheTutorialDialogue(); // welcome
            Assert.Equal(coins + 100, GameState.Get().CoinAmount); // CoinsReward of src/Resources/tutorial_steps.json
            TestGame.AnswerTheTutorialDialogue(); // massage_treatment_intro gives the massage room to place
            UIManager.onGetPanelReference(UiPanel.RotateUI).GetComponent<RotatePopup>().acceptButton.OnPointerClick(new PointerEventData(null));
            TestGame.AnswerTheTutorialDialogue(); // ella_introduction
            DiagnosticRoom massage = (DiagnosticRoom)HospitalAreasMapController.Map.FindRotatableObject("Massage");
            massage.OnClick(); // unwraps it
            WaitForTheWave(DiagRoomType.Massage);
            massage.OnClick(); // the service popup with the first client
            Assert.True(TutorialUIController_MBF.Instance.tutorialArrowUI.gameObject.activeSelf); // first_client_add_to_queue points at the client
            Treat(massage, speedUps: 1);
            massage.OnClick(); // collects the reward: level 2
            CloseTheLevelUpScreen();
            Assert.Equal(2, GameState.Get().actualLevel);
            Assert.Equal(StepTag.massage_treatment_tap_lvl_2_1, tutorial.CurrentStep.StepTag);

            TestGame.Restart(); // the game saves on quitting
            tutorial = TutorialController_MBF.Instance;
            Assert.Equal(StepTag.massage_treatment_tap_lvl_2_1, tutorial.CurrentStep.StepTag);
            massage = (DiagnosticRoom)HospitalAreasMapController.Map.FindRotatableObject("Massage");
            WaitForTheWave(DiagRoomType.Massage);
            massage.OnClick();
            Treat(massage, speedUps: 2); // two clients queued, each sped up
            massage.OnClick();
            TestGame.AnswerTheTutorialDialogue(); // ella_queues_full: level 3
            TestGame.AnswerTheTutorialDialogue(); // ella_c1_ready_to_finish
            TestGame.AnswerTheTutorialDialogue(); // name_spa_intro, then the naming popup opens
            TextInputPanelUI name = UIManager.onGetPanelReference(UiPanel.BeautySpaNamePopup).GetComponentInChildren<BeautySpaNamePopupController>(true).GetSpaNamePanel();
            TestGame.Type(name, "Sunny Spa");
            TestGame.Tap(Field<ButtonUI>(name, "applyButton"));
            TestGame.AnswerTheTutorialDialogue(); // name_spa_outro
            TestGame.AnswerTheTutorialDialogue(); // level_3
            CloseTheLevelUpScreen();
            Assert.Equal("Sunny Spa", GameState.Get().HospitalName);

            TapOnTheHud("shopButton"); // hair_salon_open_shop
            ShopScreenController shop = Field<ShopScreenController>(UIManager.onGetPanelReference(UiPanel.ShopScreen).GetComponent<ShopInitializer>(), "shop");
            TestGame.Tap(Field<ButtonUI>(shop.GetCategoriesScroll().GetViews().First(v => v.data.ShopCategory == ShopCategory.Cat2).GetComponent<ShopCategoryPanelUI>(), "panelButton"));
            TestGame.Tap(Field<ButtonUI>(shop.GetItemsScroll().GetViews().First(v => v.data.buildingTag == "Hairdresser").GetComponent<ShopItemPanelUI>(), "buyButton"));
            UIManager.onGetPanelReference(UiPanel.RotateUI).GetComponent<RotatePopup>().acceptButton.OnPointerClick(new PointerEventData(null));
            TestGame.AnswerTheTutorialDialogue(); // hair_salon_speed_up_tip: the tutorial builds it at once
            DiagnosticRoom salon = (DiagnosticRoom)HospitalAreasMapController.Map.FindRotatableObject("Hairdresser");
            salon.OnClick(); // hair_salon_unpack
            TestGame.AnswerTheTutorialDialogue(); // hair_salon_josh_hello
            TapOnTheHud(StoryCharacter.StoryCharacterTag.hairdresser_character); // josh_chapter_1_start
            TestGame.AnswerTheTutorialDialogue(); // the chapter's "Of course!"
            TestGame.Tap(DialogueTasks().GetView(0).GetComponent<QuestsTaskPanelUI>().tutorialButton); // josh_c1_task_1_start
            WaitForTheWave(DiagRoomType.Hairdresser);
            salon.OnClick();
            TestGame.DragTheClientToTheQueue();
            TestGame.AnswerTheTutorialDialogue(); // gift_diamonds_for_treatment_part_1
            TestGame.AnswerTheTutorialDialogue(); // part_2
            CollectTheRewardSummary(); // gift_summary
            salon.OnClick(); // arrow_on_hair_salon_2
            Treat(salon, speedUps: 1, queued: 0); // paid with the gift's diamonds
            WaitForTheWave(DiagRoomType.Massage);
            massage.OnClick(); // arrow_on_massage
            Treat(massage, speedUps: 1);
            salon.OnClick(); // collect_all_treatment_rewards
            massage.OnClick();
            TestGame.AnswerTheTutorialDialogue(); // josh_c1_complete
            TestGame.Restart(); // at josh_c1_gift_open, with Josh's chapter to claim
            tutorial = TutorialController_MBF.Instance;
            Assert.Equal(StepTag.josh_c1_gift_open, tutorial.CurrentStep.StepTag);
            TapOnTheHud(StoryCharacter.StoryCharacterTag.hairdresser_character); // josh_c1_gift_open
            TestGame.AnswerTheTutorialDialogue(); // the chapter's thanks: its reward box opens
            OpenTheRewardBox();
            CollectTheRewardSummary();
            Assert.False(UIManager.isPanelOnStack(UiPanel.StoryPopup)); // handed over to the dialogue, none left behind
            CloseTheLevelUpScreen();
            Assert.Equal(4, GameState.Get().actualLevel);
            Assert.Equal(StepTag.level_4_notifications_info, tutorial.CurrentStep.StepTag);

            NotificationsPopupController prompt = Field<NotificationsPopupController>(UIManager.onGetPanelReference(UiPanel.NotificationsPopup).GetComponent<NotificationsPopupInitializer>(), "popupController");
            ButtonUI2 allow = Field<ButtonUI2>(prompt.GetTalkButtonsPanelManager().GetViews().First().GetComponent<TalkButtonPanelUI>(), "talkButtonUI");
            TestGame.Until(() => allow.gameObject.activeInHierarchy, 60); // once its opening animation shows it
            TestGame.Tap(allow);
            TestGame.Until(() => tutorial.CurrentStep.StepTag == StepTag.tut_end_1, 300);
            Assert.True(tutorial.CurrentStep.isFreePlayStep);
            Assert.False(UIManager.isPanelOnStack(UiPanel.NotificationsPopup));
            TapOnTheHud(StoryCharacter.StoryCharacterTag.hairdresser_character); // Josh's next chapter, ready to open
            Assert.True(UIManager.isPanelOnStack(UiPanel.DialoguePopup)); // its opening talk
        }

        static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>Adds the room's first waiting clients to its queue (queued of them) and taps the speed-up button, once shown, as each treatment runs.</summary>
        static void Treat(DiagnosticRoom room, int speedUps, int queued = -1)
        {
            for (int i = 0; i < (queued < 0 ? speedUps : queued); i++)
            {
                TestGame.DragTheClientToTheQueue();
            }
            for (int i = 0; i < speedUps; i++)
            {
                TestGame.Until(() => room.currentPatient != null, 3000);
                if (!UIManager.isPanelOnStack(UiPanel.ServicePopup)) room.OnClick();
                ButtonUI2 speedUp = Field<ServiceHoverUI>(ServicePopup(), "hoverUI").GetCustomerPanelController().GetSpeedupButton();
                TestGame.Until(() => speedUp.gameObject.activeInHierarchy, 30); // massage_speed_up_2 shows it after its arrow's delay
                TestGame.Tap(speedUp);
            }
            if (UIManager.isPanelOnStack(UiPanel.ServicePopup)) ServicePopup().Exit();
        }

        static ServiceHoverInitializer ServicePopup()
        {
            return UIManager.onGetPanelReference(UiPanel.ServicePopup).GetComponent<ServiceHoverInitializer>();
        }

        /// <summary>The tutorial's next wave comes at the next second of the wave's server (wall-clock) timer.</summary>
        static void WaitForTheWave(DiagRoomType room)
        {
            System.Diagnostics.Stopwatch waited = System.Diagnostics.Stopwatch.StartNew();
            while (ReferenceHolder.Get().clientController.GetAvailableClients(room).Count == 0 && waited.ElapsedMilliseconds < 3000)
            {
                System.Threading.Thread.Sleep(20);
                TestGame.Step(1);
            }
        }

        static void TapOnTheHud(string button)
        {
            TestGame.Tap(Field<ButtonUI>(UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>(), button));
        }

        static void TapOnTheHud(StoryCharacter.StoryCharacterTag character)
        {
            GameObject portrait = UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>().GetStaffScroll().GetCharacterGameObject(character);
            TestGame.Tap(Field<ButtonUI>(portrait.GetComponent<StaffPortraitUI>(), "staffPortraitButton"));
        }

        static void CloseTheLevelUpScreen()
        {
            TestGame.Until(() => UIManager.isPanelOnStack(UiPanel.LevelUpScreen), 600);
            TestGame.Tap(System.Array.Find(UIManager.onGetPanelReference(UiPanel.LevelUpScreen).GetComponentsInChildren<ButtonUI>(), b => b.name == "continueButton"));
        }

        /// <summary>A tap on the box of the box opening screen opens it; its summary opens at the opening clip's last frame.</summary>
        static void OpenTheRewardBox()
        {
            TestGame.Tap(System.Array.Find(UIManager.onGetPanelReference(UiPanel.OpenBoxPopupNew).GetComponentsInChildren<ButtonUI>(true), b => b.name == "screenButton"));
            TestGame.Until(() => UIManager.isPanelOnStack(UiPanel.LootboxSummaryScreen), 120);
        }

        /// <summary>Taps the reward summary's collect button once the reward slots' clips have ended.</summary>
        static void CollectTheRewardSummary()
        {
            ButtonUI2 collect = Field<ButtonUI2>(UIManager.onGetPanelReference(UiPanel.LootboxSummaryScreen).GetComponent<LootboxSummaryScreenUI>(), "collectButton");
            TestGame.Until(() => collect.gameObject.activeInHierarchy, 60);
            TestGame.Tap(collect);
            TestGame.Until(() => !UIManager.isPanelOnStack(UiPanel.LootboxSummaryScreen), 600);
        }

        /// <summary>
        /// A client of the massage room's wave (when none waits, the next wave sped up in the service popup, or the wave
        /// due awaited), sent to the room with the cosmetics it asks and treated to the end.
        /// </summary>
        static void Treat(DiagnosticRoom room)
        {
            PlayerLoop.Advance(2, 1f);
            if (ReferenceHolder.Get().clientController.GetAvailableClients(DiagRoomType.Massage).Count == 0 && ReferenceHolder.Get().clientWaveController.GetTimeTillNextWaveWillBeAvailable(DiagRoomType.Massage) > 0)
            {
                ServicePopup().Initialize(null, room);
                ButtonUI2Data nextWave = Field<ServiceHoverUI>(ServicePopup(), "hoverUI").GetAvailableCustomerPanelController().data.speedupButtonData;
                GameState.Get().AddDiamonds(int.Parse(nextWave.buttonText), EconomySource.Compromised);
                nextWave.onClick.Invoke();
            }
            WaitForTheWave(DiagRoomType.Massage);
            HospitalCharacterInfo client = ReferenceHolder.Get().clientController.GetAvailableClients(DiagRoomType.Massage)[0].GetHospitalCharacterInfo();
            BeautyPackElement service = client.BeautyPack.GetBeautyPackElement(DiagRoomType.Massage);
            foreach (BeautyPackElementRequiredCure cosmetic in service.requiredCures)
            {
                GameState.Get().AddResource(cosmetic.Med.GetMedicineRef(), cosmetic.Amount, true, EconomySource.Compromised);
            }
            room.OnClick();
            if (!UIManager.isPanelOnStack(UiPanel.ServicePopup)) room.OnClick(); // the first tap collected the room's rewards
            TestGame.DragTheClientToTheQueue(client);
            ServicePopup().Exit();
            PlayerLoop.Advance(100, 1f);
        }

        static TasksScrollPanelManager DialogueTasks()
        {
            return UIManager.onGetPanelReference(UiPanel.DialoguePopup).GetComponent<DialoguePopupController>().GetTasksScrollPanelManager();
        }
    }
}
