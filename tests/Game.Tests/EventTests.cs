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

            UIManager.onGetPanelReference(UiPanel.LevelUpScreen).GetComponent<LevelUpScreenInitializer>().Exit();

            Assert.Equal(1, refreshes);
        }
    }
}
