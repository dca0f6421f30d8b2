using MireTra;
using MyBeautyFactory;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The shop for real money, the enhancement shop, lootboxes, concierge, rewarded ads, rate-us and timed offers,
    /// driven through the game's own entry points in the started game.
    /// </summary>
    public class ShopTests
    {
        [Fact]
        public void AnUnpaidPurchaseGrantsNothingAndAPaidOneGrantsThePackage()
        {
            TestGame.StartToMainScene();
            GameState state = GameState.Get();
            IAPShopUI shop = UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>();
            shop.Open(IAPShopSection.sectionDiamonds);
            TestGame.Step(5);
            OfferCard card = ReferenceHolder.Get().IAPShopController.IAPShopData.DiamondCards[IAPShopPackageID.diamonds_smallPackOfDiamonds];
            int diamonds = state.DiamondAmount;

            card.TryToBuy();
            TestGame.Step(5);
            Assert.Equal(diamonds, state.DiamondAmount);
            Assert.Contains(TestGame.Log, line => line.Contains("failed: PaymentDeclined"));

            StoreStandIn.PayNextPurchase();
            card.TryToBuy();
            TestGame.Step(5);
            Assert.Equal(diamonds + 60, state.DiamondAmount);
            Assert.True(UIManager.isPanelOnStack(UiPanel.BuyIAPThankYouPopup));
        }

        [Fact]
        public void RateUsAtAConfiguredLevelOpensAndYesSetsTheFlagAndOpensTheStorePage()
        {
            TestGame.StartToMainScene();
            Assert.False(PlayerPrefs.HasKey(RateUsController.KEY_BOOL_RATE_US_SHOWN));

            RateUsController.OnLevelUp(5); // first of BundleManager's default rate-us levels
            Assert.True(UIManager.isPanelOnStack(UiPanel.RateUsPopup));
            ButtonUI yes = System.Array.Find(UIManager.onGetPanelReference(UiPanel.RateUsPopup).GetComponentsInChildren<ButtonUI>(true), b => b.name == "btnYes");
            yes.OnClick(); // what the button's click trigger calls in the prefab

            Assert.Equal(1, PlayerPrefs.GetInt(RateUsController.KEY_BOOL_RATE_US_SHOWN));
            Assert.Contains(TestGame.Log, line => line.Contains("Application.OpenURL"));
        }

        [Fact]
        public void AnOpenedLootboxAddsItsRewardsToTheState()
        {
            TestGame.StartToMainScene();
            GameState state = GameState.Get();
            int coins = state.CoinAmount;
            var box = new MyBeautyFactory.BoxOpening.StandardBoxModel(BoxAssetsDatabase.BoxAssetsType.Default, "test", new Sprite[0],
                new System.Collections.Generic.List<GiftReward> { new GiftRewardCoin(250) });
            GameObject panel = UIManager.onGetPanelReference(UiPanel.OpenBoxPopupNew);

            panel.GetComponent<MyBeautyFactory.BoxOpening.UI.BoxOpeningScreenInitializer>().Open(box);
            Assert.Equal(coins, state.CoinAmount);
            // What the opening animation's last frame calls (no animation clips here).
            panel.GetComponentInChildren<BoxOpeningScreenController>(true).data.onOpenBoxAnimationFinished();

            Assert.Equal(coins + 250, state.CoinAmount);
            UIManager.onGetPanelReference(UiPanel.LootboxSummaryScreen).GetComponent<LootboxSummaryScreenController>().CollectAndClose();
            TestGame.Until(() => !UIManager.isPanelOnStack(UiPanel.LootboxSummaryScreen), 600);
        }
    }
}
