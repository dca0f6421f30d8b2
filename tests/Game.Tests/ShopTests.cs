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

        [Fact]
        public void BuyingAnEnhancementPackInTheShopSpendsDiamondsAndAddsTheItems()
        {
            TestGame.StartToMainScene();
            GameState state = GameState.Get();
            Hospital.MedicineDatabaseEntry scrub = ResourcesHolder.Get().GetAllMedicinesOfType(MedicineType.Enhanced)[0];
            state.AddResource(ResourceType.Diamonds, 30, EconomySource.Compromised);
            int diamonds = state.DiamondAmount;
            EnhancedShopInitializer shop = UIManager.onGetPanelReference(UiPanel.EnhancedShopPopup).GetComponent<EnhancedShopInitializer>();

            shop.Open();
            shop.GetOffer(scrub.GetMedicineRef()).data.onClick();
            Assert.True(UIManager.isPanelOnStack(UiPanel.ConfirmationPopup));
            var packs = UIManager.onGetPanelReference(UiPanel.ConfirmationPopup).GetComponentInChildren<ConfirmationPopupController>(true).GetOffersPanel().GetViews();
            System.Linq.Enumerable.First(packs).data.onClick(); // the smallest pack: one item at the item's price

            Assert.Equal(diamonds - scrub.DiamondPrice, state.DiamondAmount);
            Assert.Equal(1, state.GetCureCount(scrub.GetMedicineRef()));
            Assert.Equal("1", shop.GetOffer(scrub.GetMedicineRef()).data.offerAmount);
        }

        [Fact]
        public void AConciergeOrderSpendsVouchersIsSavedAndIsCollectedAsABoxOfEnhancements()
        {
            TestGame.StartToMainScene();
            GameState state = GameState.Get();
            state.LevelTo(10, EconomySource.Compromised);
            TutorialController_MBF.Instance.Load(new Hospital.Save { LinearTutorialStepTag = "tut_end_1" }); // past the concierge's tutorial
            Concierge concierge = Object.FindObjectOfType<Concierge>();
            ReferenceHolder.Get().unlockableStaticsController.SetFeatureStatus(concierge.GetLockedFeatureType(), UnlockableData.FeatureStatus.unlocked);
            concierge.Initialize(); // shows the open hut, as a loaded save with the concierge unlocked does
            state.AddResource(ResourceType.Voucher, 8, EconomySource.Compromised);
            GameObject panel = UIManager.onGetPanelReference(UiPanel.EnhancedConciergePopup);
            EnhancedConciergeUI popup = panel.GetComponentInChildren<EnhancedConciergeController>(true).GetPopup();
            for (int i = 0; i < 3; i++) // the tier each card of the prefab carries: basic, special, finest
            {
                typeof(EnhancedConciergeBaseOfferUI).GetField("_tierType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(popup.GetEnhancedConciergeBaseOfferUI[i], (EnhancedConciergeInitializer.TierType)(i + 1));
            }

            concierge.OnClick();
            Assert.True(UIManager.isPanelOnStack(UiPanel.EnhancedConciergePopup));
            Click(popup.GetEnhancedConciergeBaseOfferUI[1].gameObject, "_baseOfferButton"); // special: 5 vouchers
            popup.GetEnhancedConciergeTierOffersViewUI.GetEnhancedConciergeTierOfferController()[0].data.OfferActionClick();
            System.Array.Find(popup.GetEnhancedConciergeTierOffersViewUI.GetComponentsInChildren<ButtonUI2>(true), b => b.name == "_ticketButton").OnClick();

            Assert.Equal(3, state.VoucherAmount);
            Assert.Equal(ConciergeServiceController.ConciergeServiceOrderState.InProgress, ReferenceHolder.Get().conciergeServiceController.GetCurreServiceOrderState());
            string[] saved = Hospital.SaveLoadController.Get().CollectSave().ConciergeService.Split('!'); // start time, orders per tier, the order
            Assert.InRange(ServerTime.getTime() - int.Parse(saved[0]), 0, 2);
            Assert.Equal("0@1@0", saved[1]);
            EnhancedDeliveryData delivery = UIManager.onGetPanelReference(UiPanel.EnhancedDeliveryPopup).GetComponentInChildren<EnhancedDeliveryController>(true).data;
            delivery.collectOrderButtonAction(); // the first order's free speed-up
            UIManager.onGetPanelReference(UiPanel.EnhancedDeliveryPopup).GetComponentInChildren<EnhancedDeliveryController>(true).data.collectOrderButtonAction();
            Assert.True(UIManager.isPanelOnStack(UiPanel.OpenBoxPopupNew));
            UIManager.onGetPanelReference(UiPanel.OpenBoxPopupNew).GetComponentInChildren<BoxOpeningScreenController>(true).data.onOpenBoxAnimationFinished();

            Assert.True(state.GetCureCount(ResourcesHolder.Get().GetAllMedicinesOfType(MedicineType.Enhanced)[1].GetMedicineRef()) >= 1);
            Assert.Equal(ConciergeServiceController.ConciergeServiceOrderState.WaitingForPlayerOrder, ReferenceHolder.Get().conciergeServiceController.GetCurreServiceOrderState());
        }

        static void Click(GameObject holder, string button)
        {
            System.Array.Find(holder.GetComponentsInChildren<ButtonUI>(true), b => b.name == button).OnClick();
        }
    }
}
