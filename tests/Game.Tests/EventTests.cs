using MyBeautyFactory;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Events raised by the game's own code reaching the game's own listeners through NotificationCenter.
    /// </summary>
    public class EventTests
    {
        [Fact]
        public void ClosingTheLevelUpScreenMakesTheTimedOffersRefresh()
        {
            TestGame.StartToMainScene();
            TestGame.PastTheTutorial(); // the level-up screen waits for a screen free of the tutorial's dialogues
            int refreshes = 0;
            TimeOffersController.Instance.onTimedOffersCountUpdated += () => refreshes++;
            GameState.Get().AddResource(ResourceType.Exp, GameState.Get().GetExpForLevel(1), EconomySource.ProductionMachine);
            TestGame.Until(() => UIManager.isPanelOnStack(UiPanel.LevelUpScreen), 600);
            Assert.Equal(0, refreshes);

            TestGame.Tap(System.Array.Find(UIManager.onGetPanelReference(UiPanel.LevelUpScreen).GetComponentsInChildren<ButtonUI>(), b => b.name == "continueButton"));

            Assert.Equal(1, refreshes);
        }
    }
}
