using System.Collections.Generic;
using System.Reflection;
using Hospital;
using MireTra;
using MyBeautyFactory;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Production, garden, storage, missing resources and income stations, run through the game's own code.
    /// </summary>
    public class ProductionTests
    {
        static ButtonUI BuyButton(NotEnoughResourcesPopupUI ui)
        {
            return (ButtonUI)typeof(NotEnoughResourcesPopupUI).GetField("buyButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ui);
        }

        [Fact]
        public void IncomeStationFillsOnTheTimerAndItsCoinsAreCollected()
        {
            TestGame.StartToMainScene();
            TestGame.AnswerTheTutorialDialogue();
            HospitalAreasMapController.Map.FindRotatableObject("coffee_kiosk").IsoDestroy();
            long due = ServerTime.getTime() + 1; // the station keeps server (wall-clock) time
            var station = (ResourceSpawnerDecoration)RotatableObjectGenerator.CreateRotatableObject("coffee_kiosk$(74,97)/East/working/null//Generating;" + due, 0f);
            Assert.IsType<ResourceSpawnerDecorationGeneratingState>(station.GetResourceSpawnerDecorationState());
            Assert.EndsWith("/Generating;" + due, station.ToString());

            System.Threading.Thread.Sleep(1100);
            TestGame.Until(() => station.GetResourceSpawnerDecorationState() is ResourceSpawnerDecorationReadyToCollectState, 2000);
            Assert.EndsWith("/ReadyToCollect", station.ToString());
            int coins = GameState.Get().CoinAmount;

            station.OnClick();
            PlayerLoop.Advance(3, 0.05f);

            Assert.Equal(coins + 5, GameState.Get().CoinAmount); // maxCollectables 5 of collectablesSpawn 1 (DrawerDatabase.json)
            Assert.IsType<ResourceSpawnerDecorationGeneratingState>(station.GetResourceSpawnerDecorationState());
            Assert.Contains("/Generating;", station.ToString());
        }

        [Fact]
        public void MissingCoinsAreBoughtForTheirDiamondPrice()
        {
            TestGame.StartToMainScene();
            GameState state = GameState.Get();
            var missing = new List<IMissingResource> { new MissingCoin(50, "test") };
            int price = DiamondCostCalculator.GetMissingCoinsCost(50);
            Assert.True(price > 0);
            state.AddResource(ResourceType.Diamonds, price + 3, EconomySource.Compromised);
            int coins = state.CoinAmount;
            bool bought = false;
            UIManager.onShowPanel(UiPanel.NotEnoughResourcesPopup);
            GameObject panel = UIManager.onGetPanelReference(UiPanel.NotEnoughResourcesPopup);

            panel.GetComponent<NotEnoughResourcesInitializer>().Open(missing, false, () => bought = true);
            BuyButton(panel.GetComponentInChildren<NotEnoughResourcesPopupUI>(true)).OnClick();

            Assert.True(bought);
            Assert.Equal(coins + 50, state.CoinAmount);
            Assert.Equal(3, state.DiamondAmount);
        }

        [Fact]
        public void MissingResourcesWithoutDiamondsOpenTheDiamondShop()
        {
            TestGame.StartToMainScene();
            GameState state = GameState.Get();
            Assert.Equal(0, state.DiamondAmount);
            int coins = state.CoinAmount;
            UIManager.onShowPanel(UiPanel.NotEnoughResourcesPopup);
            GameObject panel = UIManager.onGetPanelReference(UiPanel.NotEnoughResourcesPopup);

            panel.GetComponent<NotEnoughResourcesInitializer>().Open(new List<IMissingResource> { new MissingCoin(50, "test") }, false, () => { });
            BuyButton(panel.GetComponentInChildren<NotEnoughResourcesPopupUI>(true)).OnClick();

            Assert.Equal(coins, state.CoinAmount);
            Assert.True(UIManager.isPanelOnStack(UiPanel.IAPShopPopup));
        }
    }
}
