/*
 * Each test starts the game, either directly or through TestGame helpers such as WorkingRelaxHut
 * and MassageRoomWaveClient. It builds rooms from save-style strings with RotatableObjectGenerator
 * and gives through GameState the exact cosmetics, diamonds or enhancements that a step needs.
 * Time moves only through PlayerLoop.Advance, TestGame.Step and bounded TestGame.Until waits.
 * Panels are reached through UIManager.onGetPanelReference and their private parts through
 * TestGame.Field, then driven by taps, drags or the onClick of their button data. Amounts are
 * recorded before an action, so each assertion checks the exact change that action caused.
 */
using System.Collections.Generic;
using DeltaDNA;
using Hospital;
using MyBeautyFactory;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Premium clients in the started game: the client card of a relax hut speeds up the wait for the next client
    /// for diamonds; a service room's badge offers a small talk whose tap shows its bubbles' texts; a hut client's
    /// treatments are paid at its hut and its finished package opens its box as it leaves by boat; a service room's wave
    /// reward fills with treated clients, is collected, and
    /// the next wave is sped up for diamonds; a tap on a service room collects the rewards waiting on it.
    /// </summary>
    public class TreatmentTests
    {

        [Fact]
        public void ClientCardSpeedsUpTheWaitForTheNextClientForDiamonds()
        {
            TestGame.StartToMainScene();
            // The hut is created with its bed already waiting for a client to spawn, which is the
            // state the card's unknown-customer panel shows.
            RotatableObjectGenerator.CreateRotatableObject("RelaxRoom3$(70,62)/North/working/null/;WaitForPatientSpawn!600!600;", 0f);
            HospitalBedSystem beds = HospitalAreasMapController.Map.hospitalBedSystem;
            ClientCardV3Initializer card = UIManager.onGetPanelReference(UiPanel.ClientCardNew).GetComponent<ClientCardV3Initializer>();
            // The card is filled for bed 0, the bed of the hut created above.
            card.InitializeWaitingForClientSpawnUI(0, beds.GetBedSForID(0));
            UIManager.onShowPanel(UiPanel.ClientCardNew);
            ButtonUI2Data speedUp = TestGame.Field<ClientCardV3Controller>(card, "clientCardV3Controller").data.unknownCustomerPanelData.speedupButtonData;
            // The price is read from the button's own text, and exactly that many diamonds are
            // given, so a balance of 0 afterwards shows that the whole price was spent.
            int cost = int.Parse(speedUp.buttonText);
            GameState.Get().AddDiamonds(cost, EconomySource.Compromised);

            TestGame.Tap(TestGame.Field<ButtonUI2>(card.GetComponentInChildren<MireTra.UnknownCustomerPanelUI>(true), "speedupButton"));

            Assert.True(cost > 0);
            Assert.Equal(0, GameState.Get().DiamondAmount);
            // The speed-up ends the spawn wait, so the bed moves straight to WaitForPatient.
            Assert.Equal(HospitalBed.BedStatus.WaitForPatient, beds.GetBedSForID(0).BedState);
        }

        [Fact]
        public void SmallTalkIsOfferedOnTheRoomsBadgesAndItsTapShowsTheBubblesTexts()
        {
            // With a buffer of 0, a first interval of 10 and unlock level 1, the first small talk
            // comes due soon after a client is treated.
            DDNA.AnswerEngagement("small_talk_config", new Dictionary<string, object> { { "parameters", new Dictionary<string, object> // the engage server's config
            {
                { "smallTalkBuffor", 0 }, { "smallTalkInterval0", 10 }, { "smallTalkInterval1", 120 }, { "smallTalkInterval2", 240 },
                { "smallTalkIntervalChangeValue", 1 }, { "smallTalkUnlockLevel", 1 },
            } } });
            TestGame.StartToMainScene();
            TutorialController_MBF.Instance.Enable = false; // its waves would serve the rooms
            SmalltalkPanelInitializer talk = UIManager.onGetPanelReference(UiPanel.SmallTalkUI).GetComponent<SmalltalkPanelInitializer>();
            foreach (string tag in new[] { "FootSpa", "Hairdresser" })
            {
                // FootSpa and Hairdresser get different tiles so that both rooms stand at once.
                DiagnosticRoom room = (DiagnosticRoom)RotatableObjectGenerator.CreateRotatableObject(tag + (tag == "FootSpa" ? "$(82,62)" : "$(90,70)") + "/North/working/null/", 0f);
                PlayerLoop.Advance(2, 1f);
                // Assert.Single fails unless exactly one client is available for this room type.
                HospitalCharacterInfo client = Assert.Single(ReferenceHolder.Get().clientController.GetAvailableClients(room.RoomType)).GetHospitalCharacterInfo(); // the room's first wave
                BeautyPackElement service = client.BeautyPack.GetBeautyPackElement(room.RoomType);
                foreach (BeautyPackElementRequiredCure cosmetic in service.requiredCures)
                {
                    // Exactly the cosmetics the service needs are given, so that the client can be
                    // queued.
                    GameState.Get().AddResource(cosmetic.Med.GetMedicineRef(), cosmetic.Amount, true, EconomySource.Compromised);
                }
                room.OnClick();
                TestGame.DragTheClientToTheQueue();
                UIManager.onGetPanelReference(UiPanel.ServicePopup).GetComponent<ServiceHoverInitializer>().Exit(); // no badge shows under it
                BadgeSystem.BadgeController badge = room.GetBadgeController();
                // The badge is read first; the wait then holds until the client is in the room
                // being treated.
                TestGame.Until(() => room.currentPatient != null, 3000);
                // The 15 cover smallTalkInterval0's 10 with room left for the animation.
                PlayerLoop.Advance(15, 1f); // the first interval, then the badge's open animation

                Assert.Equal(BadgeSystem.BadgeType.LastSmallTalk, badge.currentBadge);
                // The tap is sent as the badge's OnMouseUp message.
                badge.SendMessage("OnMouseUp"); // the tap on the badge
                TestGame.Step(120);

                string[] texts = System.Array.ConvertAll(talk.GetComponentsInChildren<SmallTalkBubbleUI>(), b => TestGame.Field<TMPro.TextMeshProUGUI>(b, "textBubble").text);
                Assert.Equal(new[] { "What a lovely place to unwind!", "Thank you! Make yourself at home." }, texts); // story_fallback.json
                // One talk shown, so the counter is 1 and the next talk is not ready at once.
                Assert.Equal(1, room.SmallTalkCounter);
                Assert.False(room.IsLastSmallTalkReadyToStart());
                talk.Close();
            }
            // The engagement answer and the static config are both cleared, since either would
            // make later tests start with small talk.
            DDNA.AnswerEngagement("small_talk_config", null);
            SmallTalkConfig.smallTalkValueData = null; // later tests start without the small talk config
        }

        [Fact]
        public void AHutClientIsPaidAtTheHutForEachTreatmentAndItsFinishedPackageOpensItsBoxAsTheBoatLeaves()
        {
            TestGame.StartToMainScene();
            HospitalRoom hut = TestGame.WorkingRelaxHut();
            HospitalBed bed = HospitalAreasMapController.Map.hospitalBedSystem.GetBedWithIDFromRoom(hut);
            ClientCardV3Initializer card = UIManager.onGetPanelReference(UiPanel.ClientCardNew).GetComponent<ClientCardV3Initializer>();
            // The bed is empty right after the start, so the test waits for the first client to
            // arrive.
            TestGame.Until(() => bed.patient != null, 6000);
            // A woman asks a massage and a foot spa, a man the hair salon only: the player sends men away until a woman comes.
            while (bed.patient.GetHospitalCharacterInfo().BeautyPack.ElementsCounter < 2)
            {
                // The card opens from a tap on the hut and is dismissed with its confirm step.
                hut.OnClick();
                TestGame.Tap(TestGame.Field<ButtonUI>(card.GetComponentInChildren<CCV3CustomerInfoPanelUI>(true), "dismissButton"));
                ClientDismissPopupInitializer dismiss = UIManager.onGetPanelReference(UiPanel.ClientDismissPopup).GetComponent<ClientDismissPopupInitializer>();
                TestGame.Tap(TestGame.Field<ButtonUI>(TestGame.Field<ClientDismissPopupController>(dismiss, "popupController").GetPopup(), "confirmButton"));
                // A second tap on the hut is needed after a dismissal before the bed calls another
                // client.
                hut.OnClick(); // the client's notes collected, the bed calls the next
                TestGame.Until(() => bed.patient != null, 6000);
            }
            DiagnosticRoom massage = (DiagnosticRoom)RotatableObjectGenerator.CreateRotatableObject("Massage$(82,62)/North/working/null/", 0f);
            DiagnosticRoom footSpa = (DiagnosticRoom)RotatableObjectGenerator.CreateRotatableObject("FootSpa$(90,70)/North/working/null/", 0f);
            // One of each cosmetic the two treatments ask for.
            GameState.Get().AddResource(new MedicineRef(MedicineType.Syrop, 0), 1, true, EconomySource.Compromised); // what they ask (MedicineDatabase.json)
            GameState.Get().AddResource(new MedicineRef(MedicineType.Syrop, 1), 1, true, EconomySource.Compromised);
            // The woman must be the only client at the hut.
            IHospitalPatient client = Assert.Single(hut.patientList);
            HospitalCharacterInfo info = client.GetHospitalCharacterInfo();
            // The boat is looked up by the hut's own boat type, so the check at the end sees the
            // boat that carries this client.
            Boat boat = ReferenceHolder.Get().boatsController.GetBoatByType(((HospitalRoomInfo)hut.GetRoomInfo()).boatType);
            BadgeSystem.BadgeController badge = hut.GetBadgeController();
            ServiceHoverInitializer hover = UIManager.onGetPanelReference(UiPanel.ServicePopup).GetComponent<ServiceHoverInitializer>();
            // The treatments are sent only once the client lies in the bed.
            TestGame.Until(() => client.GetState() is HospitalPatientInBedState, 6000);

            // Massage first and then foot spa, each sent from the card, treated and paid at the
            // hut.
            foreach (DiagnosticRoom room in new[] { massage, footSpa })
            {
                hut.OnClick(); // the client's card, on the treatment to do
                TestGame.Tap(card.GetComponentInChildren<CCV3TreatmentInfoPanelUI>(true).GetActionButtonSend());
                // The card's send button must open the service popup on the room for this
                // treatment.
                Assert.Same(room, hover.GetCurrentRoom());
                BeautyPackElement service = info.BeautyPack.GetBeautyPackElement(room.RoomType);
                TestGame.DragTheClientToTheQueue(info);
                hover.Exit();
                // A finished treatment shows the hurray state, then the client returns to the bed;
                // both waits are needed before the hut's badge changes.
                TestGame.Until(() => client.GetState() is HospitalPatientHurrayState, 6000);
                TestGame.Until(() => client.GetState() is HospitalPatientInBedState, 6000);
                TestGame.Step(30); // the badge's change animation
                // Coins and experience are read just before the collect, so the difference must be
                // exactly the service's reward.
                int coins = GameState.Get().CoinAmount;
                int exp = GameState.Get().ExperienceAmount;

                Assert.Equal(BadgeSystem.BadgeType.TreatmentFinished, badge.currentBadge);
                badge.SendMessage("OnMouseUp"); // the tap on the hut's badge
                ButtonUI2 collect = TestGame.Field<ButtonUI2>(UIManager.onGetPanelReference(UiPanel.LootboxSummaryScreen).GetComponent<LootboxSummaryScreenUI>(), "collectButton");
                TestGame.Until(() => collect.gameObject.activeInHierarchy, 60); // once the reward slots' clips have ended
                TestGame.Tap(collect);
                TestGame.Until(() => !UIManager.isPanelOnStack(UiPanel.LootboxSummaryScreen), 600);
                Assert.Equal(coins + (int)service.CoinReward, GameState.Get().CoinAmount);
                Assert.Equal(exp + (int)service.ExpReward, GameState.Get().ExperienceAmount);
                // Only after the massage is a treatment left, so the card must be open then and
                // closed after the foot spa.
                Assert.Equal(room == massage, UIManager.isPanelOnStack(UiPanel.ClientCardNew)); // the card reopens on the next treatment
            }

            TestGame.Step(30);
            // With both treatments paid, the badge shows that the whole pack is done.
            Assert.Equal(BadgeSystem.BadgeType.BeautyPackFinished, badge.currentBadge);
            badge.SendMessage("OnMouseUp");
            TestGame.Step(2);
            Assert.True(UIManager.isPanelOnStack(UiPanel.OpenBoxPopupNew));
            Assert.Empty(hut.patientList);
            // Tapping that badge opens the box popup, empties the hut and sends the boat away with
            // the client.
            Assert.Equal(Boat.BoatStatus.boatDriveOut, boat.BoatCurrentStatus);
        }

        [Fact]
        public void ServicePopupQueuesAClientWithItsCosmeticsSpeedsUpForDiamondsAndBuysAQueueSlot()
        {
            DiagnosticRoom room;
            // The helper returns the room it built through the out parameter.
            IDiagnosePatient client = TestGame.MassageRoomWaveClient(out room);
            BeautyPackElement service = client.GetHospitalCharacterInfo().BeautyPack.GetBeautyPackElement(DiagRoomType.Massage);
            BeautyPackElementRequiredCure cosmetic = Assert.Single(service.requiredCures);
            // Exactly the required amount is given, so queuing must leave a count of 0.
            GameState.Get().AddResource(cosmetic.Med.GetMedicineRef(), cosmetic.Amount, true, EconomySource.Compromised);
            ServiceHoverInitializer hover = UIManager.onGetPanelReference(UiPanel.ServicePopup).GetComponent<ServiceHoverInitializer>();

            // The popup is opened on this client and room directly instead of through a tap.
            hover.Initialize(client, room);
            CustomerAvatarUI avatar = TestGame.Field<ServiceHoverUI>(hover, "hoverUI").GetComponentInChildren<CustomerAvatarUI>(); // the chosen client's portrait in the row
            Assert.True(TestGame.Field<LightSweepScriptAnimation>(avatar, "lightSweep").gameObject.activeSelf); // the chosen client's sweep; the others' stay hidden
            TestGame.DragTheClientToTheQueue();
            PlayerLoop.Advance(30, 1f);

            // Queuing spends the cosmetics, and after 30 steps the client is the room's current
            // patient.
            Assert.Equal(0, GameState.Get().GetCureCount(cosmetic.Med.GetMedicineRef()));
            Assert.Same(client, room.currentPatient);
            ServiceHoverUI popup = TestGame.Field<ServiceHoverUI>(hover, "hoverUI");
            ButtonUI2Data speedUp = popup.GetCustomerPanelController().data.speedupButtonData;
            // The speed-up price plus 20 is given: the speed-up spends its price, which leaves the
            // 20 for the queue slot test below.
            GameState.Get().AddDiamonds(int.Parse(speedUp.buttonText) + 20, EconomySource.Compromised);
            int exp = GameState.Get().ExperienceAmount;
            // The button's onClick is invoked directly, so the tap's UI handling is not involved.
            speedUp.onClick.Invoke();
            // The experience waits on the room as a collectable until it is collected; only then
            // does the balance rise.
            room.CollectAllCollectableOfType(CollectableData.CollectableType.Exp, true);
            Assert.Equal(DiagnoseStage.Healed, service.diagnoseStage);
            Assert.True(service.ExpReward > 0);
            Assert.Equal(exp + (int)service.ExpReward, GameState.Get().ExperienceAmount);
            // A massage room starts with two slots; the third costs 20 diamonds, the fourth 25, more than is left (the config's fallback table).
            popup.GetServiceHoverQueuePanelController().data.enlargeButtonData.onClick.Invoke();
            popup.GetServiceHoverQueuePanelController().data.enlargeButtonData.onClick.Invoke();
            Assert.Equal(3, room.QueueSize);
            Assert.Equal(0, GameState.Get().DiamondAmount);
        }

        [Fact]
        public void ATreatmentEndsUnderTheReopenedPopupWhichClosesMidFlightAndATapCollectsTheRoomsReward()
        {
            DiagnosticRoom room;
            IDiagnosePatient client = TestGame.MassageRoomWaveClient(out room);
            // Levelled up so that the treated client's flower flies to the wave reward, which is
            // the flight the popup must close under.
            GameState.Get().LevelTo(4, EconomySource.Compromised); // a treated client's flower flies to the wave reward from level 3
            BeautyPackElement service = client.GetHospitalCharacterInfo().BeautyPack.GetBeautyPackElement(DiagRoomType.Massage);
            BeautyPackElementRequiredCure cosmetic = Assert.Single(service.requiredCures);
            GameState.Get().AddResource(cosmetic.Med.GetMedicineRef(), cosmetic.Amount, true, EconomySource.Compromised);
            ServiceHoverInitializer hover = UIManager.onGetPanelReference(UiPanel.ServicePopup).GetComponent<ServiceHoverInitializer>();
            // The popup's controller is a private field of the initializer; its close callback is
            // called directly.
            MireTra.ServiceHoverController popup = TestGame.Field<MireTra.ServiceHoverController>(hover, "serviceHoverController");
            room.OnClick();
            TestGame.DragTheClientToTheQueue();
            PlayerLoop.Advance(2, 1f);
            // The popup is closed while the client is treated, so the reopening below shows a
            // treatment already under way.
            popup.data.onCloseButtonClicked();
            room.OnClick(); // opened again while the client is treated
            TestGame.Step(30); // its opening animation
            ButtonUI2Data speedUp = popup.GetPopup().GetCustomerPanelController().data.speedupButtonData;
            // Exactly the speed-up price is given.
            GameState.Get().AddDiamonds(int.Parse(speedUp.buttonText), EconomySource.Compromised);
            int exp = GameState.Get().ExperienceAmount;

            // The speed-up finishes the treatment while the reopened popup is showing.
            speedUp.onClick.Invoke();
            popup.data.onCloseButtonClicked(); // while the flower flies
            // With a reward waiting on the room, this tap must collect it instead of opening the
            // popup.
            room.OnClick();

            Assert.False(UIManager.isPanelOnStack(UiPanel.ServicePopup)); // the tap collected rather than opened the popup
            Assert.Empty(room.collectables);
            Assert.Equal(exp + (int)service.ExpReward, GameState.Get().ExperienceAmount);
            // Closing while the flower flies must not throw; any logged exception fails the test.
            Assert.DoesNotContain(TestGame.Log, l => l.StartsWith("Exception"));
        }

        [Fact]
        public void ClientCardDismissDeclinesTheHutClientAndFreesTheBed()
        {
            TestGame.StartToMainScene();
            HospitalRoom hut = TestGame.WorkingRelaxHut();
            HospitalBedSystem beds = HospitalAreasMapController.Map.hospitalBedSystem;
            HospitalBed bed = beds.GetBedWithIDFromRoom(hut);
            TestGame.Until(() => bed.patient != null, 6000);
            HospitalCharacterInfo info = bed.patient.GetHospitalCharacterInfo();
            ClientCardV3Initializer card = UIManager.onGetPanelReference(UiPanel.ClientCardNew).GetComponent<ClientCardV3Initializer>();

            // The card is filled for this client and the bed ID found for it, then shown.
            card.InitializeUI(info, beds.GetBedIdForPatient(info));
            UIManager.onShowPanel(UiPanel.ClientCardNew);
            TestGame.Tap(TestGame.Field<ButtonUI>(card.GetComponentInChildren<CCV3CustomerInfoPanelUI>(true), "dismissButton"));
            ClientDismissPopupInitializer popup = UIManager.onGetPanelReference(UiPanel.ClientDismissPopup).GetComponent<ClientDismissPopupInitializer>();
            // The dismissal needs two taps: the card's dismiss button, then the confirm button of
            // the popup it opens.
            TestGame.Tap(TestGame.Field<ButtonUI>(TestGame.Field<ClientDismissPopupController>(popup, "popupController").GetPopup(), "confirmButton"));

            Assert.Null(bed.patient);
            Assert.Empty(hut.patientList);
            // A client without a bed gets -1 from GetBedIdForPatient.
            Assert.Equal(-1, beds.GetBedIdForPatient(info));
        }

        [Fact]
        public void ClientCardSendButtonOpensTheServicePopupWithTheHutClient()
        {
            TestGame.StartToMainScene();
            HospitalRoom hut = TestGame.WorkingRelaxHut();
            DiagnosticRoom room = (DiagnosticRoom)RotatableObjectGenerator.CreateRotatableObject("Massage$(82,62)/North/working/null/", 0f);
            HospitalBed bed = HospitalAreasMapController.Map.hospitalBedSystem.GetBedWithIDFromRoom(hut);
            TestGame.Until(() => bed.patient != null, 6000);
            HospitalCharacterInfo info = bed.patient.GetHospitalCharacterInfo();
            // The helper gives the client a massage pack, which is why the massage room is built
            // above.
            TestGame.GiveMassagePack(info);
            ClientCardV3Initializer card = UIManager.onGetPanelReference(UiPanel.ClientCardNew).GetComponent<ClientCardV3Initializer>();
            card.InitializeUI(info, HospitalAreasMapController.Map.hospitalBedSystem.GetBedIdForPatient(info));
            UIManager.onShowPanel(UiPanel.ClientCardNew);
            CCV3TreatmentSlotUI slot = card.GetComponentInChildren<CCV3TreatmentSlotUI>(); // the massage's slot, held, shows its tooltip until released
            // The press is set both on Input and sent to the slot's pointer-down trigger, and the
            // release is handled the same way, so the tooltip sees a hold and then an end to it.
            Input.Press(slot.transform.position);
            TestGame.Field<PointerDownUI>(slot, "pointerDown").GetComponent<OnPointerDownTrigger>().OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null));
            TestGame.Step(2);
            // The tooltip is whatever ToolTipController holds as its current tooltip after the
            // press.
            GameObject tooltip = TestGame.Field<ToolTipBaseUI>(ToolTipController.Instance, "currentToolTip").gameObject;
            Assert.True(tooltip.activeSelf);
            Input.Release();
            TestGame.Field<PointerUpUI>(slot, "pointerUp").GetComponent<OnPointerUpTrigger>().OnPointerUp(new UnityEngine.EventSystems.PointerEventData(null));
            Assert.False(tooltip.activeSelf);

            // Sending from the card must replace it with the service popup, on the massage room
            // and with the bed's client chosen.
            TestGame.Tap(card.GetComponentInChildren<CCV3TreatmentInfoPanelUI>(true).GetActionButtonSend());

            ServiceHoverInitializer hover = UIManager.onGetPanelReference(UiPanel.ServicePopup).GetComponent<ServiceHoverInitializer>();
            Assert.True(UIManager.isPanelOnStack(UiPanel.ServicePopup));
            Assert.False(UIManager.isPanelOnStack(UiPanel.ClientCardNew));
            Assert.Same(room, hover.GetCurrentRoom());
            Assert.Same(bed.patient, TestGame.Field<IDiagnosePatient>(hover, "selectedPatient"));
        }

        [Fact]
        public void AnEnhancementPutOnTheShelfTrayIsSpentOnceAndMarkedInTheClientsPackWhenTheClientIsQueued()
        {
            TestGame.StartToMainScene();
            HospitalRoom hut = TestGame.WorkingRelaxHut();
            RotatableObjectGenerator.CreateRotatableObject("Massage$(82,62)/North/working/null/", 0f); // the room the client is queued for
            HospitalBed bed = HospitalAreasMapController.Map.hospitalBedSystem.GetBedWithIDFromRoom(hut);
            TestGame.Until(() => bed.patient != null, 6000);
            HospitalCharacterInfo info = bed.patient.GetHospitalCharacterInfo();
            TestGame.GiveMassagePack(info);
            BeautyPackElement element = info.BeautyPack.GetFirstNotCompletedBeautyPackElement();
            // The first enhancement in the resources; the element asks for 2 of it, and 4 are
            // given.
            MedicineDatabaseEntry enhancement = ResourcesHolder.Get().GetAllMedicinesOfType(MedicineType.Enhanced)[0];
            BeautyPackElementRequiredCure cure = new BeautyPackElementRequiredCure(enhancement, 2);
            element.requiredEnhancements.Add(cure);
            GameState.Get().AddResource(enhancement.GetMedicineRef(), 4, true, EconomySource.Compromised);
            ClientCardV3Initializer card = UIManager.onGetPanelReference(UiPanel.ClientCardNew).GetComponent<ClientCardV3Initializer>();
            card.InitializeUI(info, HospitalAreasMapController.Map.hospitalBedSystem.GetBedIdForPatient(info));
            UIManager.onShowPanel(UiPanel.ClientCardNew);
            EnhancedTreatmentShelfInitializer shelf = TestGame.Field<ClientCardV3Controller>(card, "clientCardV3Controller").GetPopup().GetTreatmentInfoPanel().GetPopup().GetEnhancedTreatmentShelfInitializer();
            EnhancedTreatmentShelfUI shelfUI = shelf.GetComponent<EnhancedTreatmentShelfUI>();
            // The shelf is filled for this client and element before the drag, so its offer shows
            // the required enhancement.
            shelf.InitializeUI(shelfUI, info, element);

            // A drag of the offer's miniature onto the shelf's rect stands for the player's drop
            // onto the tray.
            TestGame.Drag(TestGame.Field<DragUI>(shelfUI.GetComponentInChildren<EnhancedShelfOfferUI>(), "dragUI"), TestGame.Field<RectTransform>(shelf, "rectTransform")); // the product's miniature onto the tray

            Assert.True(cure.IsEnhancementAddToShelf);
            // The drop spends the 2 at once: 4 - 2 leaves 2.
            Assert.Equal(2, GameState.Get().GetCureCount(enhancement.GetMedicineRef()));
            Assert.True(shelfUI.GetEnhancedShelfSelectedProductManager().GetView(0).data.isCheckMarkOn);
            TestGame.Tap(card.GetComponentInChildren<CCV3TreatmentInfoPanelUI>(true).GetActionButtonSend());
            TestGame.DragTheClientToTheQueue(info);
            Assert.Equal(DiagnoseStage.InQueue, element.diagnoseStage);
            // Queuing the client must not spend the enhancement again, so the count is still 2
            // while the element is InQueue.
            Assert.Equal(2, GameState.Get().GetCureCount(enhancement.GetMedicineRef()));
        }

        [Fact]
        public void WaveRewardStepRisesWithTreatedClientsIsCollectedAndTheNextWaveIsSpedUpForDiamonds()
        {
            DiagnosticRoom room;
            IDiagnosePatient waveClient = TestGame.MassageRoomWaveClient(out room);
            // Wave rewards unlock on level 3 (the config's fallback); on level 3 the tutorial still holds the massage waves.
            GameState.Get().LevelTo(4, EconomySource.Compromised);
            ClientWaveController waves = ReferenceHolder.Get().clientWaveController;
            ServiceHoverInitializer hover = UIManager.onGetPanelReference(UiPanel.ServicePopup).GetComponent<ServiceHoverInitializer>();
            // The number of treated clients that fills the massage wave's reward.
            int goal = waves.GetMaxRewardStep(DiagRoomType.Massage);
            room.OnClick(); // its service popup, open through the waves
            for (int i = 1; i <= goal; i++)
            {
                // The first client is already waiting; each later one needs the next wave sped up.
                if (i > 1)
                {
                    // Opened with no client, the popup shows the room's next wave, whose speed-up
                    // button is used.
                    hover.Initialize(null, room); // the room's next wave (a minute or more away) sped up in its service popup
                    ButtonUI2Data nextWave = TestGame.Field<ServiceHoverUI>(hover, "hoverUI").GetAvailableCustomerPanelController().data.speedupButtonData;
                    // Exactly the speed-up price is given, so the diamonds added are the ones
                    // spent.
                    GameState.Get().AddDiamonds(int.Parse(nextWave.buttonText), EconomySource.Compromised);
                    nextWave.onClick.Invoke();
                    PlayerLoop.Advance(2, 1f);
                }
                HospitalCharacterInfo client = Assert.Single(ReferenceHolder.Get().clientController.GetAvailableClients(DiagRoomType.Massage)).GetHospitalCharacterInfo();
                BeautyPackElement service = client.BeautyPack.GetBeautyPackElement(DiagRoomType.Massage);
                foreach (BeautyPackElementRequiredCure cosmetic in service.requiredCures)
                {
                    GameState.Get().AddResource(cosmetic.Med.GetMedicineRef(), cosmetic.Amount, true, EconomySource.Compromised);
                }
                TestGame.DragTheClientToTheQueue();
                PlayerLoop.Advance(100, 1f); // it walks in and is treated (60 s, AlgorithmHolderValuesDatabase.json)
                // The first '!'-separated entry of ClientWaves is the massage wave; after client i
                // it must end in "^i^0", so after the third client it ends in "^3^0".
                Assert.EndsWith("^" + i + "^0", SaveLoadController.Get().CollectSave().ClientWaves.Split('!')[0]);
            }
            hover.Initialize(null, room);
            ServiceHoverUI popup = TestGame.Field<ServiceHoverUI>(hover, "hoverUI");

            // The vouchers are read before the gift is opened, so the single voucher of the draw
            // can be counted.
            int vouchers = GameState.Get().VoucherAmount;
            // The booking panel's gift opens the wave summary, which draws the reward into the game state: for a treatment
            // of a minute, the gifts of two or three draws and a voucher (FallbackConfigManagerData.json).
            popup.GetBookingPanel().data.onClick.Invoke();
            LootboxSummaryScreenController summary = UIManager.onGetPanelReference(UiPanel.LootboxSummaryScreen).GetComponent<LootboxSummaryScreenController>();
            // The summary's rewards must hold exactly one voucher.
            Assert.Contains(summary.data.rewardsData, r => r.giftRewardType == GiftRewardType.Voucher && r.amount == 1);
            ButtonUI2 collect = TestGame.Field<ButtonUI2>(summary.GetComponent<LootboxSummaryScreenUI>(), "collectButton");
            TestGame.Until(() => collect.gameObject.activeInHierarchy, 60); // once the reward slots' clips have ended
            TestGame.Tap(collect);
            PlayerLoop.Advance(2, 1f);
            // Only the collect moves the voucher into the game state.
            Assert.Equal(vouchers + 1, GameState.Get().VoucherAmount);
            // The balance is read before the price is given, so an unchanged balance after the
            // speed-up shows that exactly the price was spent.
            int diamonds = GameState.Get().DiamondAmount;
            // After the collect the wave's entry ends in "^0^1" instead of "^goal^0".
            Assert.EndsWith("^0^1", SaveLoadController.Get().CollectSave().ClientWaves.Split('!')[0]);
            // The next wave must not be available yet, which is why it needs the speed-up.
            Assert.True(waves.GetTimeTillNextWaveWillBeAvailable(DiagRoomType.Massage) > 0);
            ButtonUI2Data speedUp = popup.GetAvailableCustomerPanelController().data.speedupButtonData;
            GameState.Get().AddDiamonds(int.Parse(speedUp.buttonText), EconomySource.Compromised);
            speedUp.onClick.Invoke();
            PlayerLoop.Advance(2, 1f);
            Assert.Equal(diamonds, GameState.Get().DiamondAmount);
            // The speed-up brings a new client, not the wave's first one.
            Assert.NotSame(waveClient, Assert.Single(ReferenceHolder.Get().clientController.GetAvailableClients(DiagRoomType.Massage)));
            Assert.StartsWith("Massage^" + goal + "^", SaveLoadController.Get().CollectSave().ClientWaves);
            // After the speed-up the massage wave's entry holds the goal in its second field and a
            // True flag.
            Assert.Contains("^True^", SaveLoadController.Get().CollectSave().ClientWaves.Split('!')[0]);
        }
    }
}
