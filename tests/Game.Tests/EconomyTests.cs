/*
 * Drives the economy of the started game through the game's own collect and speed-up paths.
 * Collecting builds a Collectable from CollectableData, hands it to CollectableCollector and reads
 * the result back from GameState. The speed-up test levels the player and puts the concierge's
 * feature into its unlocking state with a known build time left. It then presses the hover's
 * diamond button while holding fewer diamonds than the price.
 */
using SimpleUI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Resources earned and spent through the game's own collect and speed-up paths, in the started game.
    /// </summary>
    public class EconomyTests
    {
        [Fact]
        public void CollectedCoinsAreAddedToTheState()
        {
            TestGame.StartToMainScene();
            // Each test reads its before-value first, so the assertion holds whatever coin amount
            // the starting save gives.
            int coins = GameState.Get().CoinAmount;

            CollectableCollector.Collect(Collectable.Init(new CollectableData(CollectableData.CollectableType.Coin, 50, EconomySource.ProductionMachine)));

            Assert.Equal(coins + 50, GameState.Get().CoinAmount);
        }

        [Fact]
        public void CollectedExperienceUpToTheThresholdReachesTheNextLevel()
        {
            TestGame.StartToMainScene();
            GameState state = GameState.Get();
            Assert.Equal(1, state.actualLevel);
            int needed = state.GetExpForLevel(1);
            Assert.Equal(10, needed); // first entry of src/Resources/exp_for_levels.json

            // Worked example: 10 are needed, so collecting 9 stays at level 1. Collecting 3 more
            // makes 12, which passes 10 and leaves 12 − 10 = 2 on level 2, as asserted below.
            CollectableCollector.Collect(Collectable.Init(new CollectableData(CollectableData.CollectableType.Exp, needed - 1, EconomySource.ProductionMachine)));
            Assert.Equal(1, state.actualLevel);
            CollectableCollector.Collect(Collectable.Init(new CollectableData(CollectableData.CollectableType.Exp, 3, EconomySource.ProductionMachine)));

            Assert.Equal(2, state.actualLevel);
            Assert.Equal(2, state.ExperienceAmount);
        }

        [Fact]
        public void SpeedingUpABuildWithoutDiamondsIsRefusedAndSendsToTheShop()
        {
            TestGame.StartToMainScene();
            GameState state = GameState.Get();
            state.LevelTo(10, EconomySource.Compromised); // the statics unlock from level 10
            Concierge concierge = Object.FindObjectOfType<Concierge>();
            ReferenceHolder.Get().unlockableStaticsController.SetFeatureStatus(concierge.GetLockedFeatureType(), UnlockableData.FeatureStatus.unlocking);
            // 300 seconds of build are left. The assert below makes sure their diamond price
            // exceeds the state's diamonds, so the purchase has to be refused.
            concierge.SetBuildTimeLeft(300);
            Assert.True(DiamondCostCalculator.GetCostForAction(300, concierge.GetBuildTime()) > state.DiamondAmount);
            int diamonds = state.DiamondAmount;

            // The click opens the unlock hover, whose private buy button is then pressed through
            // its pointer handler.
            concierge.OnClick();
            TestGame.Field<CustomButton>(UnlockFeatureHover.GetActive(), "buyWithDiamondsCustomButton").OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));

            // No diamonds are taken and the time left is still 300, so the refusal changed
            // neither. The shop opens instead.
            Assert.Equal(diamonds, state.DiamondAmount);
            Assert.Equal(300, concierge.GetBuildTimeLeft());
            Assert.True(UIManager.isPanelOnStack(UiPanel.IAPShopPopup));
        }
    }
}
