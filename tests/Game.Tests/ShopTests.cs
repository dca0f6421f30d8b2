using System.Collections.Generic;
using DeltaDNA;
using MireTra;
using MyBeautyFactory;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The shop for real money, the enhancement shop, lootboxes, concierge, rewarded ads (the ad guy's, the next
    /// wave's), rate-us and timed offers, driven through the game's own entry points in the started game.
    /// </summary>
    public class ShopTests
    {
        [Fact]
        public void AnUnpaidPurchaseGrantsNothingAndAPaidOneGrantsThePackageWhoseDiamondsBuyCoinsShownInTheShop()
        {
            TestGame.StartToMainScene();
            GameState state = GameState.Get();
            IAPShopUI shop = UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>();
            HUDPanelUI hud = UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>();
            TestGame.Tap(TestGame.Field<ButtonUI>(hud.GetHardCurrencyPanel(), "panelButton")); // the HUD's diamond counter
            TestGame.Step(5);
            Assert.Contains(shop.GetComponentsInChildren<OfferUICard>(), c => c.ID == IAPShopPackageID.diamonds_smallPackOfDiamonds);
            shop.transform.Find("exitButton").GetComponent<UnityEngine.UI.Button>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null)); // its X
            Assert.False(UIManager.isPanelOnStack(UiPanel.IAPShopPopup));
            TestGame.Tap(TestGame.Field<ButtonUI>(hud.GetHardCurrencyPanel(), "panelButton")); // opened again, its cards are listed again
            GameObject card = System.Array.Find(shop.GetComponentsInChildren<OfferUICard>(), c => c.ID == IAPShopPackageID.diamonds_smallPackOfDiamonds).gameObject;
            int diamonds = state.DiamondAmount;

            Click(card, "buyButton");
            TestGame.Step(5);
            Assert.Equal(diamonds, state.DiamondAmount);
            Assert.Contains(TestGame.Log, line => line.Contains("failed: PaymentDeclined"));

            StoreStandIn.PayNextPurchase();
            Click(card, "buyButton");
            TestGame.Step(5);
            Assert.Equal(diamonds + 60, state.DiamondAmount);
            Assert.True(UIManager.isPanelOnStack(UiPanel.BuyIAPThankYouPopup));

            TestGame.Tap(TestGame.Field<ButtonUI>(hud.GetSoftCurrencyPanel(), "panelButton")); // the HUD's coin counter
            TestGame.Step(5);
            Click(System.Array.Find(shop.GetComponentsInChildren<OfferUICard>(), c => c.ID == IAPShopPackageID.coins_smallPackOfCoins).gameObject, "buyButton");
            Assert.Equal(diamonds + 50, state.DiamondAmount);
            Assert.Equal(state.CoinAmount.ToString(), TestGame.Field<TMPro.TextMeshProUGUI>(shop, "currencyAmount").text); // the shop's balance
        }

        [Fact]
        public void TheShopsAdTileIsNotOfferedWithoutItsConfigAndGivesItsDiamondsForAWatchedAdWhoseSummarySlotShowsItsTooltipWhileHeld()
        {
            TestGame.StartToMainScene(); // no ad config from the engage server
            TapTheShopsAdTile();
            TestGame.Step(5);
            Assert.True(UIManager.isPanelOnStack(UiPanel.IAPShopPopup)); // no ad played (that closes the shop)

            var config = new Dictionary<string, object> { { "adPoint", "rewarded_ad_shop_diamonds" }, { "adReward", 5 } }; // the engage server's config
            DDNA.AnswerEngagement("iap_shop_diamonds_ad", new Dictionary<string, object> { { "parameters", config } });
            TestGame.StartToMainScene();
            int diamonds = GameState.Get().DiamondAmount;

            TapTheShopsAdTile();
            TestGame.Step(5); // the ads stand-in answers finished a frame later

            Assert.Equal(diamonds + 5, GameState.Get().DiamondAmount);
            Assert.False(UIManager.isPanelOnStack(UiPanel.IAPShopPopup));
            Assert.True(UIManager.isPanelOnStack(UiPanel.LootboxSummaryScreen));
            LootboxRewardSlotUI slot = UIManager.onGetPanelReference(UiPanel.LootboxSummaryScreen).GetComponentInChildren<LootboxRewardSlotUI>();
            OnPointerDownTrigger press = TestGame.Field<PointerDownUI>(slot, "pointerDownUI").GetComponent<OnPointerDownTrigger>();
            Input.Press(press.transform.position);
            press.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null)); // as the event system hands the press to the slot under it
            TestGame.Step(2);
            GameObject tooltip = TestGame.Field<ToolTipBaseUI>(ToolTipController.Instance, "currentToolTip").gameObject;
            Assert.True(tooltip.activeSelf); // the diamonds' description, shown while held
            Input.Release();
            TestGame.Step(2);
            Assert.False(tooltip.activeSelf);
            DDNA.AnswerEngagement("iap_shop_diamonds_ad", null);
        }

        /// <summary>The HUD's diamond counter opens the shop on its diamonds, whose ad tile's button the player taps.</summary>
        static void TapTheShopsAdTile()
        {
            TestGame.Tap(TestGame.Field<ButtonUI>(UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>().GetHardCurrencyPanel(), "panelButton"));
            TestGame.Step(5);
            ShopAdOffer tile = UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponentInChildren<ShopAdOffer>();
            TestGame.Field<CustomButton>(tile, "customButton").OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
        }

        [Fact]
        public void ATapOnTheBillboardOpensTheCinemaWhoseWatchedAdPaysItsRewardAndPastTheDaysLimitHasNoVideo()
        {
            DDNA.AnswerEngagement("ad_billboard_config", new Dictionary<string, object> { { "parameters", new Dictionary<string, object> // the engage server's config
            {
                { "adPoint", "rewarded_ad_billboard" }, { "adReward", 3 }, { "adDailyLimit", 1 },
            } } });
            TestGame.StartToMainScene();
            int diamonds = GameState.Get().DiamondAmount;
            GameObject cinema = UIManager.onGetPanelReference(UiPanel.CinemaPopup);

            ReferenceHolder.Get().BillboardAd.SendMessage("OnMouseUpAsButton"); // the tap on the billboard
            Assert.True(UIManager.isPanelOnStack(UiPanel.CinemaPopup));
            Click(cinema, "confirmButton"); // watch the ad
            TestGame.Step(5); // the ads stand-in answers finished a frame later
            Assert.True(UIManager.isPanelOnStack(UiPanel.CinemaPopup)); // again, with the reward to collect
            Click(cinema, "confirmButton");

            Assert.Equal(diamonds + 3, GameState.Get().DiamondAmount);
            Assert.False(UIManager.isPanelOnStack(UiPanel.CinemaPopup));

            ReferenceHolder.Get().BillboardAd.SendMessage("OnMouseUpAsButton"); // the day's limit reached: the cinema has no video
            Assert.True(UIManager.isPanelOnStack(UiPanel.CinemaPopup));
            Click(cinema, "confirmButton");
            Assert.False(UIManager.isPanelOnStack(UiPanel.CinemaPopup));
            Assert.DoesNotContain(TestGame.Log, line => line.Contains("Billboard ad not shown")); // no ad was asked for
            DDNA.AnswerEngagement("ad_billboard_config", null);
        }

        [Fact]
        public void RateUsAtAConfiguredLevelOpensAndYesSetsTheFlagAndOpensTheStorePage()
        {
            TestGame.StartToMainScene();
            Assert.False(PlayerPrefs.HasKey(RateUsController.KEY_BOOL_RATE_US_SHOWN));

            RateUsController.OnLevelUp(5); // first of BundleManager's default rate-us levels
            Assert.True(UIManager.isPanelOnStack(UiPanel.RateUsPopup));
            ButtonUI yes = System.Array.Find(UIManager.onGetPanelReference(UiPanel.RateUsPopup).GetComponentsInChildren<ButtonUI>(true), b => b.name == "btnYes");
            TestGame.Tap(yes);

            Assert.Equal(1, PlayerPrefs.GetInt(RateUsController.KEY_BOOL_RATE_US_SHOWN));
            Assert.Contains(TestGame.Log, line => line.Contains("Application.OpenURL"));
        }

        [Fact]
        public void AnOpenedLootboxAddsItsRewardsToTheStateAndItsSummaryShowsCollectWhenTheSlotsClipEnds()
        {
            TestGame.StartToMainScene();
            GameState state = GameState.Get();
            int coins = state.CoinAmount;
            var box = new MyBeautyFactory.BoxOpening.StandardBoxModel(BoxAssetsDatabase.BoxAssetsType.Default, "test", new Sprite[0],
                new System.Collections.Generic.List<GiftReward> { new GiftRewardCoin(250) });
            GameObject panel = UIManager.onGetPanelReference(UiPanel.OpenBoxPopupNew);

            panel.GetComponent<MyBeautyFactory.BoxOpening.UI.BoxOpeningScreenInitializer>().Open(box);
            UIManager.onShowPanel(UiPanel.OpenBoxPopupNew);
            Click(panel, "screenButton"); // a tap on the box opens it
            Assert.Equal(coins, state.CoinAmount);
            TestGame.Until(() => UIManager.isPanelOnStack(UiPanel.LootboxSummaryScreen), 120); // the opening clip's last frame

            Assert.Equal(coins + 250, state.CoinAmount);
            ButtonUI2 collect = TestGame.Field<ButtonUI2>(UIManager.onGetPanelReference(UiPanel.LootboxSummaryScreen).GetComponent<LootboxSummaryScreenUI>(), "collectButton");
            Assert.False(collect.gameObject.activeSelf);
            TestGame.Until(() => collect.gameObject.activeSelf, 60); // once the reward slot's clip has ended
            TestGame.Tap(collect);
            TestGame.Until(() => !UIManager.isPanelOnStack(UiPanel.LootboxSummaryScreen), 600);
        }

        [Fact]
        public void APaidLootboxOfTheShopsMessageOpensItsBoxWithOnlyItsRewards()
        {
            // The engage server's answers: the message shown with the shop, whose button buys a lootbox, and the box.
            var button = new Dictionary<string, object> { { "action", new Dictionary<string, object> { { "type", "action" }, { "value", "lootBox" } } } };
            var layout = new Dictionary<string, object> { { "landscape", new Dictionary<string, object> { { "buttons", new List<object> { button } } } } };
            DDNA.AnswerEngagement("iap_shop_open", new Dictionary<string, object> { { "image", new Dictionary<string, object> { { "width", 4 }, { "height", 4 }, { "layout", layout } } } });
            foreach (string product in new[] { "lootbox_small", "diamonds_pack_1" }) // a product of its own, and one a shop pack is sold under
            {
                DDNA.AnswerEngagement("loot_box_config", new Dictionary<string, object> { { "parameters", new Dictionary<string, object> { { "iapProduct", product }, { "hardCurrency", 15 } } } });
                TestGame.StartToMainScene();
                TestGame.PastTheTutorial();
                int diamonds = GameState.Get().DiamondAmount;
                TestGame.Tap(TestGame.Field<ButtonUI>(UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>().GetHardCurrencyPanel(), "panelButton")); // the HUD's diamond counter
                TestGame.Until(() => GameObject.Find("DeltaDNA image message iap_shop_open") != null, 60);

                StoreStandIn.PayNextPurchase();
                GameObject.Find("DeltaDNA image message iap_shop_open").GetComponentInChildren<UnityEngine.UI.Button>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
                TestGame.Until(() => UIManager.isPanelOnStack(UiPanel.OpenBoxPopupNew), 60);
                TestGame.Step(2);
                string save = System.IO.Directory.GetFiles(System.IO.Path.Combine(System.Environment.GetEnvironmentVariable("AWS_STANDIN_DATA"), "Saves"))[0];
                Assert.Equal(1, (int)Newtonsoft.Json.Linq.JObject.Parse(System.IO.File.ReadAllText(save))["IAPPurchasesCount"]); // counted as a purchase and saved, as a paid package is
                Click(UIManager.onGetPanelReference(UiPanel.OpenBoxPopupNew), "screenButton");
                TestGame.Until(() => UIManager.isPanelOnStack(UiPanel.LootboxSummaryScreen), 120);

                Assert.Equal(diamonds + 15, GameState.Get().DiamondAmount);
            }
            DDNA.AnswerEngagement("iap_shop_open", null);
            DDNA.AnswerEngagement("loot_box_config", null);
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
            TestGame.Tap(TestGame.Field<ButtonUI>(shop.GetOffer(scrub.GetMedicineRef()).GetComponent<EnhancedOfferPanelUI>(), "offerButton"));
            Assert.True(UIManager.isPanelOnStack(UiPanel.ConfirmationPopup));
            var packs = UIManager.onGetPanelReference(UiPanel.ConfirmationPopup).GetComponentInChildren<ConfirmationPopupController>(true).GetOffersPanel().GetViews();
            TestGame.Tap(TestGame.Field<ButtonUI>(System.Linq.Enumerable.First(packs).GetComponent<EnhancedOfferPanelUI>(), "offerButton")); // the smallest pack: one item at the item's price

            Assert.Equal(diamonds - scrub.DiamondPrice, state.DiamondAmount);
            Assert.Equal(1, state.GetCureCount(scrub.GetMedicineRef()));
            Assert.Equal("1", shop.GetOffer(scrub.GetMedicineRef()).data.offerAmount);
        }

        [Fact]
        public void AConciergeOrderSpendsVouchersIsSavedAndIsCollectedAsABoxOfEnhancementsAfterWhichItsSaveLoadsWithNoOrder()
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
            void OrderTheSpecial()
            {
                Click(popup.GetEnhancedConciergeBaseOfferUI[1].gameObject, "_baseOfferButton"); // special: 5 vouchers
                popup.GetEnhancedConciergeTierOffersViewUI.GetEnhancedConciergeTierOfferController()[0].data.OfferActionClick();
                System.Array.Find(popup.GetEnhancedConciergeTierOffersViewUI.GetComponentsInChildren<ButtonUI2>(true), b => b.name == "_ticketButton").OnClick();
            }

            concierge.OnClick();
            Assert.True(UIManager.isPanelOnStack(UiPanel.EnhancedConciergePopup));
            OrderTheSpecial();

            Assert.Equal(3, state.VoucherAmount);
            Assert.Equal(ConciergeServiceController.ConciergeServiceOrderState.InProgress, ReferenceHolder.Get().conciergeServiceController.GetCurreServiceOrderState());
            string[] saved = Hospital.SaveLoadController.Get().CollectSave().ConciergeService.Split('!'); // start time, orders per tier, the order
            Assert.InRange(ServerTime.getTime() - int.Parse(saved[0]), 0, 2);
            Assert.Equal("0@1@0", saved[1]);
            EnhancedDeliveryData delivery = UIManager.onGetPanelReference(UiPanel.EnhancedDeliveryPopup).GetComponentInChildren<EnhancedDeliveryController>(true).data;
            delivery.collectOrderButtonAction(); // the first order's free speed-up
            UIManager.onGetPanelReference(UiPanel.EnhancedDeliveryPopup).GetComponentInChildren<EnhancedDeliveryController>(true).data.collectOrderButtonAction();
            Assert.True(UIManager.isPanelOnStack(UiPanel.OpenBoxPopupNew));
            TestGame.Until(() => UIManager.isPanelOnStack(UiPanel.LootboxSummaryScreen), 120); // the box opens as soon as it shows up

            Assert.True(state.GetCureCount(ResourcesHolder.Get().GetAllMedicinesOfType(MedicineType.Enhanced)[1].GetMedicineRef()) >= 1);
            Assert.Equal(ConciergeServiceController.ConciergeServiceOrderState.WaitingForPlayerOrder, ReferenceHolder.Get().conciergeServiceController.GetCurreServiceOrderState());

            Hospital.Save collected = Hospital.SaveLoadController.Get().CollectSave(); // the order's tier, and no items
            state.AddResource(ResourceType.Voucher, 2, EconomySource.Compromised);
            concierge.OnClick();
            OrderTheSpecial();
            Assert.Equal(ConciergeServiceController.ConciergeServiceOrderState.InProgress, ReferenceHolder.Get().conciergeServiceController.GetCurreServiceOrderState());
            Hospital.HospitalAreasMapController.Map.ReloadGame(collected); // that save loaded again, as the stored save is after an error
            Assert.Equal(ConciergeServiceController.ConciergeServiceOrderState.WaitingForPlayerOrder, ReferenceHolder.Get().conciergeServiceController.GetCurreServiceOrderState());
        }

        [Fact]
        public void TheAdGuysWatchedAdGrantsItsRewardAndSavesTheCooldownAndTheNextLeftUnwatchedSavesTheNotUsedOne()
        {
            DDNA.AnswerEngagement("ad_guy_offer_config", new Dictionary<string, object> { { "parameters", new Dictionary<string, object> // the engage server's config
            {
                { "addGuyOfferTimeValue", 60 }, { "addGuyOfferCoolDownWhenPreviousNotUsed", 1 }, { "addGuyOfferCoolDownWhenPreviousUsed", 3600 },
                { "addGuyOfferCoolDownWhenPreviousUsed_FirstValues", "60" }, { "addGuyOfferUnlockLevel", 1 }, { "addGuyOfferItemChance_Diamond", 100 },
                { "addGuyOfferItemChance_NeedItem", 0 }, { "addGuyOfferItemChance_StorageItem", 0 }, { "addGuyOfferItemChance_LessStorageItem", 0 },
                { "addGuyOfferItemChance_ObstacleItem", 0 }, { "addGuyOfferItemChance_EnhancedItem", 0 }, { "addGuyOfferMinMaxRange_Diamond", "3;4" },
            } } });
            TestGame.StartToMainScene();
            GameState state = GameState.Get();
            int diamonds = state.DiamondAmount, uses = AdGuyOfferSynchronizer.Instance.UsedOfferCounter;
            PlayerLoop.Advance(3); // the offer loop checks once a second and rolls the reward

            Hospital.HospitalAreasMapController.Map.adGuy.OnClick();
            Assert.True(UIManager.isPanelOnStack(UiPanel.AdGuyPopup));
            int reward = AdGuyOfferSynchronizer.Instance.Reward.amount;
            Click(UIManager.onGetPanelReference(UiPanel.AdGuyPopup), "confirmButton"); // play the ad
            TestGame.Step(5); // the ads stand-in answers finished a frame later

            Assert.True(reward > 0);
            Assert.Equal(diamonds + reward, state.DiamondAmount);
            PlayerLoop.Advance(5);
            string[] saved = Hospital.SaveLoadController.Get().CollectSave().AdGuyOffer.Split('@'); // uses, cooldown timer, offer timer, cooldown kind
            Assert.Equal((uses + 1).ToString(), saved[0]);
            Assert.InRange(float.Parse(saved[1], System.Globalization.CultureInfo.InvariantCulture), 4, 6);
            Assert.Equal("OfferUsed", saved[3]);
            PlayerLoop.Advance(60 + 60 - 10); // the first used cooldown's minute runs out, and the next offer is left unwatched through its minute
            TestGame.Until(() => Hospital.SaveLoadController.Get().CollectSave().AdGuyOffer.Split('@')[3] == "OfferNotUsed", 30 * 30); // then the not-used cooldown starts
            DDNA.AnswerEngagement("ad_guy_offer_config", null);
            AdGuyOfferConfig.AdGuyOfferValues = null; // later tests start without the ad guy's config
        }

        [Fact]
        public void TheNextWaveAdOfferedInTheServicePopupBringsTheWaveAtOnce()
        {
            // The engage server's configs: a massage wave every ten minutes after the first, its ad offered all along.
            DDNA.AnswerEngagement("clients_wave_config", new Dictionary<string, object> { { "parameters", new Dictionary<string, object> { { "waveIntervalValue_Massage", "1;0/600" } } } });
            DDNA.AnswerEngagement("premium_huts_config", new Dictionary<string, object> { { "parameters", new Dictionary<string, object> { { "nextWaveAdDuration", 900 } } } });
            DiagnosticRoom room;
            Hospital.HospitalRoomPatientAI client = (Hospital.HospitalRoomPatientAI)TestGame.MassageRoomWaveClient(out room);
            TestGame.GiveMassagePack(client.GetHospitalCharacterInfo());
            client.SetSentToRoom(room);
            room.SetPatient(client);
            TestGame.Until(() => room.currentPatient == null, 3000); // treated: the next wave waits its ten minutes
            PlayerLoop.Advance(2, 1f);

            room.OnClick();
            ServiceHoverController popup = (ServiceHoverController)typeof(ServiceHoverInitializer).GetField("serviceHoverController", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(UIManager.onGetPanelReference(UiPanel.ServicePopup).GetComponent<ServiceHoverInitializer>());
            popup.GetPopup().GetAvailableCustomerPanelController().data.speedupButtonData.onClick.Invoke(); // the ad button in place of the diamonds
            TestGame.Step(5); // the ads stand-in answers finished a frame later
            PlayerLoop.Advance(2, 1f);

            Assert.Equal(0, ReferenceHolder.Get().clientWaveController.GetTimeTillNextWaveWillBeAvailable(Hospital.DiagRoomType.Massage));
            Assert.NotSame(client, Assert.Single(ReferenceHolder.Get().clientController.GetAvailableClients(Hospital.DiagRoomType.Massage)));
            DDNA.AnswerEngagement("clients_wave_config", null);
            DDNA.AnswerEngagement("premium_huts_config", null);
            ClientWavesConfig.clientWavesConfigValues = null; // later tests start without these configs
            RelaxHutTimersConfig.timersValues = null;
        }

        [Fact]
        public void ATimedOfferShowsItsCountdownInTheCarouselAndRunningOutUnboughtMovesItsCampaignOnInTheSave()
        {
            // The engage server's answers: a campaign tree (node 1 goes to 2 when bought, to 3 when not) and node 1's offer;
            // a second campaign's offer, running longer, is the carousel's other page.
            DDNA.AnswerEngagement("offers_carousel", new Dictionary<string, object> { { "parameters", new Dictionary<string, object> { { "totree_test", "1:2:3:test_offer_1#2:-1:-1:test_offer_2#3:-1:-1:test_offer_3" }, { "totree_long", "1:-1:-1:test_offer_long" } } } });
            DDNA.AnswerEngagement("test_offer_1", new Dictionary<string, object> { { "image", new Dictionary<string, object> { { "width", 4 }, { "height", 4 } } },
                { "parameters", new Dictionary<string, object> { { "iapProduct", "diamonds_smallPackOfDiamonds" }, { "campaignDuration", 4 }, { "timedOfferType", "Immediately" } } } });
            DDNA.AnswerEngagement("test_offer_long", new Dictionary<string, object> { { "image", new Dictionary<string, object> { { "width", 4 }, { "height", 4 } } },
                { "parameters", new Dictionary<string, object> { { "iapProduct", "diamonds_smallPackOfDiamonds" }, { "campaignDuration", 600 }, { "timedOfferType", "Immediately" } } } });
            TestGame.StartToMainScene();
            MyBeautyFactory.HUDPanelUI hud = UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<MyBeautyFactory.HUDPanelUI>();
            Assert.True(hud.timed_offerButton.gameObject.activeSelf); // the badge shows a running offer

            TestGame.Tap(hud.timed_offerButton);
            TestGame.Step(1);
            Assert.True(UIManager.isPanelOnStack(UiPanel.DDNAScreen));
            DDNAOffersScreenController screen = UIManager.onGetPanelReference(UiPanel.DDNAScreen).GetComponentInChildren<DDNAOffersScreenController>(true);
            ButtonUI next = TestGame.Field<ButtonUI>(screen.popupUI, "nextOfferButton"), previous = TestGame.Field<ButtonUI>(screen.popupUI, "previousOfferButton");
            string first = screen.GetTimer().text;
            TestGame.Tap(next); // the second page shows the other offer's countdown; the carousel stays
            TestGame.Step(1);
            Assert.True(UIManager.isPanelOnStack(UiPanel.DDNAScreen));
            Assert.False(next.gameObject.activeSelf);
            string second = screen.GetTimer().text;
            TestGame.Tap(previous);
            TestGame.Step(1);
            Assert.True(UIManager.isPanelOnStack(UiPanel.DDNAScreen));
            Assert.False(previous.gameObject.activeSelf);
            Assert.True(next.gameObject.activeSelf);
            string[] shortTimes = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(new[] { 0, 1, 2, 3, 4 }, left => UIController.GetFormattedShortTime(left)));
            Assert.Single(new[] { first, second }, shown => System.Array.IndexOf(shortTimes, shown) >= 0); // one page counts the 4 seconds down

            System.Threading.Thread.Sleep(4100); // the countdown runs on server time
            TestGame.Step(2);
            Assert.False(next.gameObject.activeSelf || previous.gameObject.activeSelf); // the carousel keeps the other offer alone
            Assert.Contains("totree_test#3#test_offer_3#-1#-1#0#0#-1", Hospital.SaveLoadController.Get().CollectSave().TimedOffers);
            TestGame.Tap(TestGame.Field<ButtonUI>(screen.popupUI, "closeButton"));
            Assert.False(UIManager.isPanelOnStack(UiPanel.DDNAScreen));
            DDNA.AnswerEngagement("offers_carousel", null);
            DDNA.AnswerEngagement("test_offer_1", null);
            DDNA.AnswerEngagement("test_offer_long", null);
            TimeOffersCampaigns.InitializeTrees(new Dictionary<string, object>()); // later tests start without the campaign
        }

        static void Click(GameObject holder, string button)
        {
            TestGame.Tap(System.Array.Find(holder.GetComponentsInChildren<ButtonUI>(true), b => b.name == button));
        }
    }
}
