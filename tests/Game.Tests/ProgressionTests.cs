using System.Linq;
using Hospital;
using Hospital.Story;
using MyBeautyFactory;
using UnityEngine;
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
            GameState state = GameState.Get();
            state.LevelTo(3, EconomySource.Compromised); // the calendar unlocks at level 3
            CalendarController.Instance.Initialize(new Hospital.Save());
            TestGame.Until(() => CalendarController.Instance.IsRewardToClaim(), 300);
            int coins = state.CoinAmount;

            DailyRewardPopupData day = UIManager.onGetPanelReference(UiPanel.DailyRewardPopup).GetComponentInChildren<DailyRewardPopupController>(true).data;
            Assert.True(day.coinsAmount > 0); // day1 of src/Resources/calendar_config.json: a part of the small coin package

            day.onCollectClicked.Invoke();
            UIManager.onGetPanelReference(UiPanel.LootboxSummaryScreen).GetComponent<LootboxSummaryScreenController>().data.collectButtonData.onClick.Invoke();

            Assert.Equal(coins + day.coinsAmount, state.CoinAmount);
            Assert.Equal(CalendarConfig.Days.day2, CalendarController.Instance.synchronizer.data.CurrentDayClaimKey);
            Assert.False(CalendarController.Instance.IsRewardToClaim());
        }

        [Fact]
        public void ClosingTheLevelUpScreenRaisesTheCloseEvent()
        {
            TestGame.StartToMainScene();
            TestGame.AnswerTheTutorialDialogue(); // the level-up screen waits for a free screen
            int closedAt = 0;
            System.Action<int> onClose = level => closedAt = level;
            LevelUpScreenInitializer.OnLevelUpPopupClose += onClose;
            try
            {
                GameState.Get().LevelTo(2, EconomySource.Compromised);
                TestGame.Until(() => UIManager.isPanelOnStack(UiPanel.LevelUpScreen), 300);
                TMPro.TextMeshProUGUI hudLevel = System.Array.Find(UIManager.onGetPanelReference(UiPanel.MainUI).GetComponentsInChildren<TMPro.TextMeshProUGUI>(true), t => t.name == "levelLabel");
                TestGame.Until(() => hudLevel.text == "2", 60); // once the HUD's experience bar has filled

                System.Array.Find(UIManager.onGetPanelReference(UiPanel.LevelUpScreen).GetComponentsInChildren<ButtonUI>(), b => b.name == "continueButton").OnClick();

                Assert.Equal(2, closedAt);
                Assert.False(UIManager.isPanelOnStack(UiPanel.LevelUpScreen));
            }
            finally
            {
                LevelUpScreenInitializer.OnLevelUpPopupClose -= onClose;
            }
        }

        [Fact]
        public void AChapterOpensCountsItsTasksGivesItsRewardAndIsSavedAsCompleted()
        {
            TestGame.StartToMainScene();
            TestGame.AnswerTheTutorialDialogue();
            GameState.Get().LevelTo(2, EconomySource.Compromised); // diah_c1_lvl2 of src/Resources/story_fallback.json waits for level 2
            DiagnosticRoom room = (DiagnosticRoom)RotatableObjectGenerator.CreateRotatableObject("Massage$(82,62)/North/working/null/", 0f);
            new HUDPanelInitialize().ButtonQuests();
            UIManager.onGetPanelReference(UiPanel.StoryPopup).GetComponentInChildren<ChapterPanelController>(true).data.startChapterButtonData.onClick.Invoke();
            TestGame.AnswerTheTutorialDialogue(); // the Intro's "Of course!"
            Treat(room);
            Treat(room);
            int coins = GameState.Get().CoinAmount;
            DialogueTasks().GetView(1).data.onPanelButtonClick.Invoke(); // "Donate 50 coins"
            new HUDPanelInitialize().ButtonQuests();
            TestGame.AnswerTheTutorialDialogue(); // Claim
            new HUDPanelInitialize().ButtonQuests();
            TestGame.AnswerTheTutorialDialogue(); // Thx: the reward box opens
            UIManager.onGetPanelReference(UiPanel.OpenBoxPopupNew).GetComponentInChildren<BoxOpeningScreenController>(true).data.onOpenBoxAnimationFinished();
            UIManager.onGetPanelReference(UiPanel.LootboxSummaryScreen).GetComponent<LootboxSummaryScreenController>().data.collectButtonData.onClick.Invoke();

            // The chapter box's 30 coins of the database's gift fallback (AlgorithmHolderValuesDatabase.json).
            Assert.Equal(coins - 50 + 30, GameState.Get().CoinAmount);
            Assert.StartsWith("diah_c1_lvl2@", SaveLoadController.Get().CollectSave().Story);
        }

        [Fact]
        public void AnsweringTheWelcomeStepGivesItsRewardAndSavesTheNextStep()
        {
            TestGame.StartToMainScene();
            TutorialController_MBF tutorial = TutorialController_MBF.Instance;
            Assert.Equal(StepTag.welcome, tutorial.CurrentStep.StepTag);
            int coins = GameState.Get().CoinAmount;

            TestGame.AnswerTheTutorialDialogue();
            TestGame.Until(() => tutorial.CurrentStep.StepTag != StepTag.welcome, 300);

            Assert.Equal(StepTag.level_2, tutorial.CurrentStep.StepTag);
            Assert.Equal(coins + 100, GameState.Get().CoinAmount); // CoinsReward of src/Resources/tutorial_steps.json
            Hospital.Save save = new Hospital.Save();
            tutorial.Save(save);
            Assert.Equal("level_2", save.LinearTutorialStepTag);
        }

        /// <summary>A client of the massage room, treated to the end.</summary>
        static void Treat(DiagnosticRoom room)
        {
            GameObject client = new GameObject("client", typeof(HospitalCharacterInfo), typeof(HospitalRoomPatientAI));
            BeautyPackDataInfo pack = ScriptableObject.CreateInstance<BeautyPackDataInfo>();
            pack.TreatmentType = DiagRoomType.Massage;
            pack.TreatmentTime = 5;
            client.GetComponent<HospitalCharacterInfo>().SetBeautyPack(pack, 0, 0);
            room.SetPatient(client.GetComponent<HospitalRoomPatientAI>());
            PlayerLoop.Advance(10, 1f);
        }

        static TasksScrollPanelManager DialogueTasks()
        {
            return UIManager.onGetPanelReference(UiPanel.DialoguePopup).GetComponent<DialoguePopupController>().GetTasksScrollPanelManager();
        }
    }
}
