/*
 * Runs xUnit tests that drive the game's production economy through its own code: income stations,
 * the missing-resource popup, storage upgrades, the storage-full popup, product makers, plant
 * patches, the clay pit, the orchard, and orchard patch units. Every test starts the main scene,
 * either directly or through UnlockAndUnpackAtItsLevel. Each grants resources with
 * EconomySource.Compromised and builds or finds map objects, often from a serialized string passed
 * to RotatableObjectGenerator.CreateRotatableObject. It then simulates taps, drags and frames and
 * asserts on GameState and the panel stack. Time passes through TestGame.Step, TestGame.Until or
 * PlayerLoop.Advance, except in the income station test, which waits on real server time.
 */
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
        /// <summary>
        /// Reads the popup's non-public buyButton field by reflection. If the field is renamed,
        /// GetField returns null and the GetValue call throws, so the calling test fails at this
        /// point instead of tapping nothing.
        /// </summary>
        static ButtonUI BuyButton(NotEnoughResourcesPopupUI ui)
        {
            return (ButtonUI)typeof(NotEnoughResourcesPopupUI).GetField("buyButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ui);
        }


        /// <summary>
        /// The station is placed already generating and with a known timestamp, so the test only
        /// has to wait for that second to pass, then collect and check that generation restarts.
        /// </summary>
        [Fact]
        public void IncomeStationFillsOnTheTimerAndItsCoinsAreCollected()
        {
            TestGame.StartToMainScene();
            TestGame.AnswerTheTutorialDialogue();
            // The kiosk already on the default map is removed before the test's own station is
            // created from a string with a chosen state.
            HospitalAreasMapController.Map.FindRotatableObject("coffee_kiosk").IsoDestroy();
            long due = ServerTime.getTime(); // the station keeps server (wall-clock) time
            // The trailing "Generating;" plus due segment sets the station's state and timestamp.
            // The EndsWith assertion two lines down checks that ToString serializes the same
            // segment back.
            var station = (ResourceSpawnerDecoration)RotatableObjectGenerator.CreateRotatableObject("coffee_kiosk$(74,97)/East/working/null//Generating;" + due, 0f);
            Assert.IsType<ResourceSpawnerDecorationGeneratingState>(station.GetResourceSpawnerDecorationState());
            Assert.EndsWith("/Generating;" + due, station.ToString());

            while (ServerTime.getTime() <= due) System.Threading.Thread.Sleep(20); // it fills once that second has passed
            // The switch to ReadyToCollect happens in the game's update once the wall clock has
            // passed due, so the test polls for it with a bound of 2000.
            TestGame.Until(() => station.GetResourceSpawnerDecorationState() is ResourceSpawnerDecorationReadyToCollectState, 2000);
            Assert.EndsWith("/ReadyToCollect", station.ToString());
            // The coin total is read right before the click, so the assertion below measures only
            // what this collection paid.
            int coins = GameState.Get().CoinAmount;

            station.OnClick();
            // Three frames of 0.05 s let the collection take effect before the coin total is read.
            PlayerLoop.Advance(3, 0.05f);

            Assert.Equal(coins + 5, GameState.Get().CoinAmount); // maxCollectables 5 of collectablesSpawn 1 (DrawerDatabase.json)
            Assert.IsType<ResourceSpawnerDecorationGeneratingState>(station.GetResourceSpawnerDecorationState());
            // After collecting, the station generates again with a new timestamp, so only the
            // state name is matched here and not the old due value.
            Assert.Contains("/Generating;", station.ToString());
        }

        /// <summary>
        /// The missing-resource popup is opened for 50 coins while the player holds just enough
        /// diamonds plus three. A tap on its buy button should then pay the price, add the coins
        /// and run the callback.
        /// </summary>
        [Fact]
        public void MissingCoinsAreBoughtForTheirDiamondPrice()
        {
            TestGame.StartToMainScene();
            GameState state = GameState.Get();
            var missing = new List<IMissingResource> { new MissingCoin(50, "test") };
            // The price comes from the game's own calculator, so the test does not depend on the
            // cost table. It must be positive, or the diamond check below would prove nothing.
            int price = DiamondCostCalculator.GetMissingCoinsCost(50);
            Assert.True(price > 0);
            // The test relies on diamonds starting at 0, as the next test asserts. For example, a
            // price of 10 leaves 13 diamonds before the tap and exactly 3 after it, which shows
            // that only the price was spent.
            state.AddResource(ResourceType.Diamonds, price + 3, EconomySource.Compromised);
            int coins = state.CoinAmount;
            bool bought = false;
            UIManager.onShowPanel(UiPanel.NotEnoughResourcesPopup);
            // The panel is shown before its reference is fetched, and its initializer is then
            // opened with the missing list.
            GameObject panel = UIManager.onGetPanelReference(UiPanel.NotEnoughResourcesPopup);

            // The callback only sets bought, so the assertion below shows that the popup reports a
            // completed purchase to its caller.
            panel.GetComponent<NotEnoughResourcesInitializer>().Open(missing, false, () => bought = true);
            TestGame.Tap(BuyButton(panel.GetComponentInChildren<NotEnoughResourcesPopupUI>(true)));

            Assert.True(bought);
            Assert.Equal(coins + 50, state.CoinAmount);
            Assert.Equal(3, state.DiamondAmount);
        }

        [Fact]
        public void MissingResourcesWithoutDiamondsOpenTheDiamondShop()
        {
            TestGame.StartToMainScene();
            GameState state = GameState.Get();
            // With no diamonds, the buy tap cannot pay. The coin total must stay unchanged and the
            // diamond shop must be pushed onto the panel stack.
            Assert.Equal(0, state.DiamondAmount);
            int coins = state.CoinAmount;
            UIManager.onShowPanel(UiPanel.NotEnoughResourcesPopup);
            GameObject panel = UIManager.onGetPanelReference(UiPanel.NotEnoughResourcesPopup);

            panel.GetComponent<NotEnoughResourcesInitializer>().Open(new List<IMissingResource> { new MissingCoin(50, "test") }, false, () => { });
            TestGame.Tap(BuyButton(panel.GetComponentInChildren<NotEnoughResourcesPopupUI>(true)));

            Assert.Equal(coins, state.CoinAmount);
            Assert.True(UIManager.isPanelOnStack(UiPanel.IAPShopPopup));
        }

        /// <summary>
        /// Covers the storage screen's item list, the upgrade popup's tool panels, the
        /// missing-diamonds funnel event, and an upgrade paid partly with tools bought for
        /// diamonds.
        /// </summary>
        [Fact]
        public void StorageShowsTheStockAndIsUpgradedWithToolsAMissingOneSendingToTheDiamondShopAsMissingDiamondsThenBoughtWithThem()
        {
            TestGame.StartToMainScene();
            GameState state = GameState.Get();
            var storage = (ElixirStorage)HospitalAreasMapController.Map.FindRotatableObject("ProductStorage"); // the default save's
            // One each of Special 0 and Special 1 are added so the storage view lists exactly two
            // item views, as asserted below.
            state.AddResource(new MedicineRef(MedicineType.Special, 0), 1, false, EconomySource.Compromised);
            state.AddResource(new MedicineRef(MedicineType.Special, 1), 1, false, EconomySource.Compromised);
            StorageInitializer storageScreen = UIController_MBF.get.StorageInitializer;

            storageScreen.Initialize(StorageType.storage, storage);
            UIManager.onShowPanel(UiPanel.StorageScreen);
            Assert.Equal(2, storageScreen.StorageScreenUI.GetItemsScroll().GetViews().Count);

            // Tapping the storage popup's upgrade button is what pushes the UpgradePopup whose
            // initializer is fetched next.
            TestGame.Tap(TestGame.Field<ButtonUI>(storageScreen.StorageScreenUI.GetPopup(), "upgradeButton"));
            UpgradeInitializer upgrade = UIManager.onGetPanelReference(UiPanel.UpgradePopup).GetComponent<UpgradeInitializer>();
            UpgradeToolsPanelUI tools = upgrade.UpgradePopUpUI.GetUpgradeToolsPanelUI();
            // toolPanels is read by reflection. Index 2 is the panel for Special 2, which the
            // player does not own.
            var panels = TestGame.Field<UpgradeToolPanelController[]>(tools, "toolPanels");
            // The count of recorded analytics events is noted before the tap, so the Skip below
            // searches only the events that this tap raised.
            int events = DeltaDNA.DDNA.RecordedEvents.Count;
            TestGame.Tap(TestGame.Field<ButtonUI>(panels[2].GetPopup(), "buyToolsButton")); // no diamonds yet: the diamond shop opens
            // The tap with no diamonds must record an event whose funnelName parameter is
            // IAPMissingDiamonds.
            Assert.Contains(System.Linq.Enumerable.Skip(DeltaDNA.DDNA.RecordedEvents, events), e => e.Parameters.TryGetValue("funnelName", out object funnel) && (string)funnel == "IAPMissingDiamonds");
            // The diamond shop is closed through its exit button before diamonds are granted, so
            // the next tap on the tool panel reaches the upgrade popup again.
            UIManager.onGetPanelReference(UiPanel.IAPShopPopup).transform.Find("exitButton").GetComponent<UnityEngine.UI.Button>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
            // Five diamonds match the price of the one missing tool, so the diamond total must
            // fall to exactly 0 after the buy.
            state.AddResource(ResourceType.Diamonds, 5, EconomySource.Compromised);
            TestGame.Tap(TestGame.Field<ButtonUI>(panels[2].GetPopup(), "buyToolsButton")); // Special 2 is missing: 1 for 5 diamonds
            Assert.Equal(0, state.DiamondAmount);
            // The upgrade consumes the tools. Afterwards the storage level is 2, the Special 2 and
            // Special 0 counts are back to 0, and the storage's serialized form ends with its new
            // level.
            TestGame.Tap(TestGame.Field<ButtonUI>(upgrade.UpgradePopUpUI.GetPopup(), "upgradeButton"));

            Assert.Equal(2, storage.actualLevel);
            Assert.Equal(0, state.GetCureCount(new MedicineRef(MedicineType.Special, 2)));
            Assert.Equal(0, state.GetCureCount(new MedicineRef(MedicineType.Special, 0)));
            Assert.EndsWith(";2", storage.ToString());
        }

        [Fact]
        public void AFullStorageLeadsToTheMarket()
        {
            TestGame.StartToMainScene();
            // Level 7 is reached first because selling opens there. The sell button is expected to
            // lead to the market only at that level.
            GameState.Get().LevelTo(7, EconomySource.Compromised); // selling opens at level 7
            // The panel reference is fetched before Open, because Open is called on the
            // initializer and not through onShowPanel.
            StorageFullInitializer full = UIManager.onGetPanelReference(UiPanel.StorageFullPopup).GetComponent<StorageFullInitializer>();

            full.Open(false);
            Assert.True(UIManager.isPanelOnStack(UiPanel.StorageFullPopup));
            // StorageFull is a non-public field read by reflection, and SellButton is one of its
            // popup's fields. The tap must close the full popup and push the market screen.
            TestGame.Tap(TestGame.Field<ButtonUI>(TestGame.Field<StorageFullPopupController>(full, "StorageFull").GetPopup(), "SellButton"));

            Assert.False(UIManager.isPanelOnStack(UiPanel.StorageFullPopup));
            Assert.True(UIManager.isPanelOnStack(UiPanel.MarketScreen));
        }

        /// <summary>
        /// Three drags from the product's slot onto the machine's queue: the first starts
        /// production and the second fills the queue's one slot. The third is refused without
        /// spending plants, after which the frame loop makes both products and one click collects
        /// them.
        /// </summary>
        [Fact]
        public void AProductDraggedOntoTheMachineTakesItsIngredientsIsMadeOnTheFrameLoopAndCollectedAndAFullQueueRefusesIt()
        {
            TestGame.StartToMainScene();
            TestGame.AnswerTheTutorialDialogue();
            GameState state = GameState.Get();
            var plant = new MedicineRef(MedicineType.BasePlant, 0);
            var product = new MedicineRef(MedicineType.Syrop, 0); // made of 2 plants in 60 s (MedicineDatabase.json)
            // Six plants cover three products at two each. Accepted drags take 6 to 4 to 2, and
            // the refused third drag leaves 2.
            state.AddResource(plant, 6, false, EconomySource.Compromised);
            // The object string ends with an empty state, so the maker starts with nothing in
            // production or in its queue.
            var machine = (MedicineProductionMachine)RotatableObjectGenerator.CreateRotatableObject("FacialCareProductMaker$(82,62)/North/working/null/", 0f);

            // Clicking the maker opens the ProductionPopup bound to it, which the Same assertion
            // confirms.
            machine.OnClick();
            ProductionInitializer production = UIManager.onGetPanelReference(UiPanel.ProductionPopup).GetComponent<ProductionInitializer>();
            Assert.Same(machine, production.GetCurrentMachine());
            ProductionSoltUI slot = production.GetComponentInChildren<ProductionSoltUI>(); // the first product's slot
            DragUI drag = TestGame.Field<DragUI>(slot, "dragUI"); // as the slot's drag triggers hand on the event system's drag
            void DragOntoTheQueue()
            {
                Input.Press(slot.transform.position);
                drag.OnDragStart();
                Input.Press(slot.transform.position + Vector3.down * 100f); // drawn down out of the row, the product's miniature comes out
                drag.OnDrag();
                Input.Press(TestGame.Field<RectTransform>(production, "draggableTarget").position); // over the machine's queue
                TestGame.Step(30); // held there a second, as a drag is, not a half-second tap
                Input.Release();
                // Two more frames after the release let the drop be handled before the counts are
                // checked.
                TestGame.Step(2);
            }
            DragOntoTheQueue();
            Assert.Equal(4, state.GetCureCount(plant));
            // The first accepted product goes straight into production rather than into the queue.
            Assert.Equal(product.ToString(), machine.GetActualMedicine().ToString());
            DragOntoTheQueue(); // the one slot of the queue taken
            Assert.Equal(2, state.GetCureCount(plant));

            DragOntoTheQueue(); // over the full queue: refused, and the game goes on
            Assert.Equal(2, state.GetCureCount(plant));
            Assert.Single(machine.GetMedicinesInQueue());

            // 121 frames of 1 s pass 121 s, which is more than two 60 s products made one after
            // the other (120 s). Nothing is left in production, and one click collects both
            // products.
            PlayerLoop.Advance(121, 1f);
            Assert.Null(machine.GetActualMedicine());
            machine.OnClick();
            Assert.Equal(2, state.GetCureCount(product));
        }

        [Fact]
        public void ThreeProductsWaitingOnAMakerDoNotOverfillAStorageWithRoomForOne()
        {
            TestGame.StartToMainScene();
            TestGame.AnswerTheTutorialDialogue();
            GameState state = GameState.Get();
            var product = new MedicineRef(MedicineType.Syrop, 0);
            // Fills the storage to one below its maximum. For example, with a maximum of 50 and 10
            // stored, 39 are added so that 49 are stored.
            state.AddResource(product, state.maximimElixirStorageAmount - state.elixirStorageAmount - 1, false, EconomySource.Compromised);
            // The "MedicineItem!3!" segment followed by the product places three finished products
            // waiting on the maker.
            var machine = (MedicineProductionMachine)RotatableObjectGenerator.CreateRotatableObject("FacialCareProductMaker$(82,62)/North/working/null/MedicineItem!3!" + product, 0f);

            machine.OnClick();

            // After the click, the storage is still one below its maximum, the full popup is
            // pushed and machine.collectables holds a single entry, so the waiting products do not
            // push the storage past its limit.
            Assert.Equal(state.maximimElixirStorageAmount - 1, state.elixirStorageAmount);
            Assert.True(UIManager.isPanelOnStack(UiPanel.StorageFullPopup));
            Assert.Single(machine.collectables);
        }

        [Fact]
        public void AProductIsSpedUpWithDiamondsAndAQueueSlotIsBought()
        {
            TestGame.StartToMainScene();
            TestGame.AnswerTheTutorialDialogue();
            GameState state = GameState.Get();
            var product = new MedicineRef(MedicineType.Syrop, 0);
            // Two plants are one product's ingredients, so the single AddMedicineToQueue call
            // below can be paid.
            state.AddResource(new MedicineRef(MedicineType.BasePlant, 0), 2, false, EconomySource.Compromised);
            var machine = (MedicineProductionMachine)RotatableObjectGenerator.CreateRotatableObject("FacialCareProductMaker$(82,62)/North/working/null/", 0f);
            machine.OnClick();
            ProductionInitializer production = UIManager.onGetPanelReference(UiPanel.ProductionPopup).GetComponent<ProductionInitializer>();
            machine.AddMedicineToQueue(product);
            // Both costs are read from the game and granted together. The speed-up should leave
            // exactly the slot price, and the expansion should leave 0.
            int speedUp = machine.GetSpeedUpProductionCost();
            int slot = DiamondCostCalculator.GetQueueSlotCost(machine.QueueSize);
            Assert.True(speedUp > 0 && slot > 0);
            state.AddResource(ResourceType.Diamonds, speedUp + slot, EconomySource.Compromised);
            // productionScreen is read by reflection as a Component, and its ProductionScreenUI
            // leads to the queue panel whose controllers are tapped.
            ProductionScreenUI screen = TestGame.Field<Component>(production, "productionScreen").GetComponent<ProductionScreenUI>();
            ProductionQueuePanelUI panelUI = screen.GetQueuePanel().GetComponent<ProductionQueuePanelUI>();

            TestGame.Tap(TestGame.Field<ButtonUI2>(panelUI.GetInProductionController().GetPopup(), "speedUpButton"));
            Assert.Null(machine.GetActualMedicine());
            Assert.Equal(slot, state.DiamondAmount);
            // expand is the queue panel's non-public expansion controller. Its button buys one
            // queue slot, after which the queue size is asserted as 3.
            TestGame.Tap(TestGame.Field<ButtonUI2>(TestGame.Field<ProductionExpandController>(panelUI, "expand").GetPopup(), "expandButton"));

            Assert.Equal(3, machine.QueueSize);
            Assert.Equal(0, state.DiamondAmount);
            // The sped-up product is finished, so clicking the maker collects it into the stock.
            machine.OnClick();
            Assert.Equal(1, state.GetCureCount(product));
        }

        /// <summary>
        /// Builds a plant patch at (82,62) from a string whose state already reads producing, so no
        /// seeding is needed. Callers advance 121 one-second frames to pass the 120 s.
        /// </summary>
        static FloraProductionMachine SeededPatch()
        {
            // A plant patch just seeded: the plant (BasePlant 0) grows 120 s (MedicineDatabase.json).
            return (FloraProductionMachine)RotatableObjectGenerator.CreateRotatableObject("plant_patch$(82,62)/North/working/null/;producing;BasePlant(0);120;1;2;1", 0f);
        }

        [Fact]
        public void APlantGrowsOnTheFrameLoopIsHarvestedIntoTheTankAndHelpIsAskedForTheSpentPatch()
        {
            TestGame.StartToMainScene();
            TestGame.AnswerTheTutorialDialogue();
            GameState state = GameState.Get();
            FloraProductionMachine patch = SeededPatch();
            var plant = new MedicineRef(MedicineType.BasePlant, 0);

            // 121 one-second frames pass the 120 s growth, which leaves the patch waiting for the
            // player.
            PlayerLoop.Advance(121, 1f);
            Assert.Equal(FloraProductionState.waitingForUser, patch.FloraState);
            Assert.True(patch.Collect(patch.position));
            TestGame.Step(10); // the harvest's effect (MedicineDatabase.json's blank placeholder)

            // The log must not report a null instantiation while the harvest effect plays.
            Assert.DoesNotContain(TestGame.Log, line => line.Contains("instantiate is null"));
            // The harvest yields three plants, counted both in the stock and in the tank total.
            Assert.Equal(3, state.GetCureCount(plant));
            Assert.Equal(3, state.elixirTankAmount);
            Assert.Equal(FloraProductionState.waitingForRenew, patch.FloraState);
            // After the harvest the patch waits for renewal, and asking for help moves it to
            // waitingForHelp with one help left.
            Assert.True(patch.HelpAsk());
            TestGame.Until(() => patch.FloraState == FloraProductionState.waitingForHelp, 300);
            Assert.Equal(1, patch.HelpLeft);
        }

        [Fact]
        public void AnEmptyPatchTappedOffersItsSeedsOfWhichOneDroppedOnThePatchIsPaidAndGrows()
        {
            TestGame.StartToMainScene();
            TestGame.PastTheTutorial(); // whose next dialogue would close the hover
            GameState state = GameState.Get();
            // Reaching level 4 unlocks the second seed, and the level-up screen this raises is
            // waited for and closed before the hover is opened.
            state.LevelTo(4, EconomySource.Compromised); // the second seed's level (DrawerDatabase.json)
            TestGame.Until(() => UIManager.isPanelOnStack(UiPanel.LevelUpScreen), 300); // closed first, as its showing would close the hover
            TestGame.Tap(System.Array.Find(UIManager.onGetPanelReference(UiPanel.LevelUpScreen).GetComponentsInChildren<ButtonUI>(), b => b.name == "continueButton"));
            // 1000 coins cover the seed's price, and the total is read right after so the payment
            // can be measured.
            state.AddResource(ResourceType.Coin, 1000, EconomySource.Compromised, false);
            int coins = state.CoinAmount;
            // A plant storage is created next to the patch before the patch is built in its
            // buildInitilizeHover state.
            RotatableObjectGenerator.CreateRotatableObject("PlantStorage$(86,62)/North/working/null/;1", 0f);
            var patch = (FloraProductionMachine)RotatableObjectGenerator.CreateRotatableObject("plant_patch$(82,62)/North/working/null/;buildInitilizeHover;BasePlant(0);120;1;2;1", 0f);

            Camera camera = ReferenceHolder.Get().engine.MainCamera.GetComponent<Camera>();
            Vector3 middle = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            // away is half the screen offset from the middle to the patch. For example, a patch at
            // middle+(200,100) gives away=(100,50). The drag from middle+(100,50) to
            // middle-(100,50) shifts the map by (-200,-100), which brings the patch to the middle.
            Vector3 away = ((Vector2)camera.WorldToScreenPoint(patch.transform.position) - (Vector2)middle) / 2f;
            // Press, move and release each get two frames, so the camera sees them as separate
            // steps of one drag.
            void DragTo(Vector3 from, Vector3 to)
            {
                Input.Press(from);
                TestGame.Step(2);
                Input.Press(to);
                TestGame.Step(2);
                Input.Release();
                TestGame.Step(2);
            }
            DragTo(middle + away, middle - away); // the map dragged until the patch lies in the middle of the screen

            patch.OnClick();
            FloraProductionHoverNew hover = FloraProductionHoverNew.GetActive();
            UnityEngine.UI.ScrollRect seeds = TestGame.Field<UnityEngine.UI.ScrollRect>(hover, "scrollRect");
            // After a tap on an arrow, ninety frames let the row finish scrolling before its
            // normalized position is checked against 1 (right end) or 0 (left end).
            Tap(TestGame.Field<UnityEngine.UI.Image>(hover, "rightArrow").gameObject); // its arrows scroll the row of seeds to an end
            TestGame.Step(90);
            Assert.Equal(1f, seeds.horizontalNormalizedPosition);
            Tap(TestGame.Field<UnityEngine.UI.Image>(hover, "leftArrow").gameObject);
            TestGame.Step(90);
            Assert.Equal(0f, seeds.horizontalNormalizedPosition);
            FloraHoverElement element = hover.GetComponentsInChildren<FloraHoverElement>()[1]; // PLANT_1's seed
            DropTheSeedOn(element, patch);

            // The object at the patch's position is fetched again, because the asserted Tag and
            // state are read from what the map holds there after sowing.
            patch = (FloraProductionMachine)HospitalAreasMapController.Map.GetRotatableObject(patch.position); // sown anew
            Assert.Equal("plant_patch_1", patch.Tag);
            Assert.Equal(coins - 50, state.CoinAmount); // its price, as the first seed's
            Assert.Equal(FloraProductionState.producing, patch.FloraState);
            // The freshly sown plant grows on the frame loop like the seeded one, and is ready
            // after 121 one-second frames.
            PlayerLoop.Advance(121, 1f);
            Assert.Equal(FloraProductionState.waitingForUser, patch.FloraState);
        }

        [Fact]
        public void APlantSpedUpWithDiamondsIsNotHarvestedIntoAFullTankWhichOpensTheFullPopup()
        {
            TestGame.StartToMainScene();
            TestGame.AnswerTheTutorialDialogue();
            GameState state = GameState.Get();
            FloraProductionMachine patch = SeededPatch();
            var plant = new MedicineRef(MedicineType.BasePlant, 0);
            // Fills the plant count to the tank's maximum. This relies on the tank starting empty,
            // as the equality assertion below shows.
            state.AddResource(plant, state.maximimElixirTankAmount, false, EconomySource.Compromised);
            // The speed-up price comes from the time left against the 120 s growth, and exactly
            // that many diamonds are granted so the total must end at 0.
            int cost = DiamondCostCalculator.GetCostForAction(patch.ProductionTimeLeft, 120f);
            state.AddResource(ResourceType.Diamonds, cost, EconomySource.Compromised);

            patch.OnClick(); // its hover shows the growing plant's speed-up button
            Tap(FloraProductionHoverNew.GetActive().transform.Find("speedUpButton").gameObject);
            Assert.Equal(0, state.DiamondAmount);
            Assert.Equal(FloraProductionState.waitingForUser, patch.FloraState);
            // The sped-up plant is ready, but Collect returns false into the full tank. The plant
            // count stays at the maximum, the full popup is pushed and the patch keeps waiting.
            Assert.False(patch.Collect(patch.position));

            Assert.Equal(state.maximimElixirTankAmount, state.GetCureCount(plant));
            Assert.True(UIManager.isPanelOnStack(UiPanel.StorageFullPopup));
            Assert.Equal(FloraProductionState.waitingForUser, patch.FloraState);
        }

        [Fact]
        public void ANewPlayersClayPitUnpackedAtItsLevelGuidesToItsClayAloneWhichIsSeededHarvestedClearedAndHarvestedAgainIntoTheTank()
        {
            GameState state = UnlockAndUnpackAtItsLevel<ClayExtraction>(LockedFeature.clayZone, 15, new Vector3(88f, 0f, 130f)); // the pit's level (UpgradeUseCase_31.featureUnlockLevels)
            TestGame.AnswerTheTutorialDialogue(); // open_clay_island
            TestGame.Step(90); // the camera moves to the guide's clay
            // The clay patch at (85,128) is the one the guide points at, since its transform
            // parents the tutorial indicator.
            var clay = (FloraProductionMachine)HospitalAreasMapController.Map.GetRotatableObject(new IsoEngine.Vector2i(85, 128));
            Assert.Same(clay.transform, TestGame.Field<GameObject>(TutorialUIController_MBF.Instance, "Indicator").transform.parent);
            HospitalAreasMapController.Map.GetRotatableObject(new IsoEngine.Vector2i(90, 127)).OnClick(); // another clay patch takes no tap meanwhile
            // A tap on the other clay patch at (90,127) during the guide opens no hover.
            Assert.Null(UIController.get.ActiveHover);
            clay.OnClick();
            DropTheSeedOn(FloraProductionHoverNew.GetActive().GetComponentInChildren<FloraHoverElement>(), clay);

            Assert.Null(TutorialController_MBF.Instance.CurrentQuestTutorialSet); // the guide ends on the seeding
            // The game's own time left plus one second is advanced, so the test does not depend on
            // the clay's growth time.
            PlayerLoop.Advance(clay.ProductionTimeLeft + 1, 1f);
            Assert.True(clay.Collect(clay.position));
            Assert.Equal(3, state.elixirTankAmount);

            // The spent plot is cleared with its tool, dragged from its hover onto it, then seeded and harvested again
            Assert.Equal(FloraProductionState.waitingForRenew, clay.FloraState);
            // One cultivation item is granted so the renew tool in the hover can be used on the
            // spent plot.
            state.AddResource(clay.GetCultivationItem(), 1, false, EconomySource.Compromised);
            clay.OnClick();
            // The renew tool is picked out among the hover's elements by its toolType field and
            // dropped on the plot to clear it.
            DropTheSeedOn(System.Array.Find(FloraProductionHoverNew.GetActive().GetComponentsInChildren<FloraHoverElement>(), e => TestGame.Field<FloraToolType>(e, "toolType") == FloraToolType.renew), clay);
            clay.OnClick();
            DropTheSeedOn(FloraProductionHoverNew.GetActive().GetComponentInChildren<FloraHoverElement>(), clay);
            PlayerLoop.Advance(clay.ProductionTimeLeft + 1, 1f);
            Assert.True(clay.Collect(clay.position));
            // The second harvest adds another three, which takes the tank from 3 to 6.
            Assert.Equal(6, state.elixirTankAmount);
        }

        [Fact]
        public void ANewPlayersOrchardGuideEndsWhenTheFirstTreeItsPlaceOffersIsPlantedThere()
        {
            UnlockAndUnpackAtItsLevel<OrchardManager>(LockedFeature.orchard, 18, new Vector3(88f, 0f, 46f));
            TestGame.AnswerTheTutorialDialogue();
            TestGame.Step(90); // the camera moves to the guide's tree place
            // The tree place at (76,43) is the guide's target, and its hover lists the orchard's
            // trees in order.
            var place = (FloraProductionMachine)HospitalAreasMapController.Map.GetRotatableObject(new IsoEngine.Vector2i(76, 43));
            place.OnClick();
            Assert.Equal(new[] { "LemonTree", "ApricotTree" }, System.Array.ConvertAll(FloraProductionHoverNew.GetActive().GetComponentsInChildren<FloraHoverElement>(), e => TestGame.Field<FloraProductionMachineInfo>(e, "floraInfo").Tag)); // the orchard's tree and the next, locked
            DropTheSeedOn(FloraProductionHoverNew.GetActive().GetComponentInChildren<FloraHoverElement>(), place);
            TestGame.AnswerTheTutorialDialogue(); // orchard_outro

            Assert.Null(TutorialController_MBF.Instance.CurrentQuestTutorialSet);
            // The object at the place's position is fetched again and must now be a LemonTree, the
            // first tree offered.
            var tree = (FloraProductionMachine)HospitalAreasMapController.Map.GetRotatableObject(new IsoEngine.Vector2i(76, 43));
            Assert.Equal("LemonTree", tree.Tag);
            PlayerLoop.Advance(tree.ProductionTimeLeft + 1, 1f);
            Assert.True(tree.Collect(tree.position));
            // After its growth time plus one second, the tree's harvest puts three into the tank.
            Assert.Equal(3, GameState.Get().elixirTankAmount);
        }

        /// <summary>
        /// A new player past the tutorial reaches the feature's level, looks at its zone (the middle of its places) and
        /// unlocks it through its popup, whose unlock hover opens there; speeds its build up with diamonds and unpacks it
        /// with a tap, which starts its guide; returns the state.
        /// </summary>
        static GameState UnlockAndUnpackAtItsLevel<T>(LockedFeature locked, int level, Vector3 zone) where T : StaticInteractableObject
        {
            // The main scene is started and the tutorial passed here, so callers start from this
            // helper alone.
            TestGame.StartToMainScene();
            TestGame.PastTheTutorial();
            GameState state = GameState.Get();
            state.LevelTo(level, EconomySource.Compromised);
            // Raising the level pushes the level-up screen, which is closed before the feature is
            // clicked.
            TestGame.Until(() => UIManager.isPanelOnStack(UiPanel.LevelUpScreen), 300);
            TestGame.Tap(System.Array.Find(UIManager.onGetPanelReference(UiPanel.LevelUpScreen).GetComponentsInChildren<ButtonUI>(), b => b.name == "continueButton"));
            // Coins and diamonds are granted in bulk. Needed resources of Medicine type are
            // granted item by item in the loop below.
            state.AddResource(ResourceType.Coin, 100000, EconomySource.Compromised, false);
            state.AddResource(ResourceType.Diamonds, 1000, EconomySource.Compromised, false);
            // The first object of type T in the scene is taken as the feature to unlock.
            T feature = Object.FindObjectOfType<T>();
            foreach (NeededResource item in ReferenceHolder.Get().unlockableStaticsController.GetNeededResources(locked))
            {
                if (item.resourceType == ResourceType.Medicine) state.AddResource(item.medicine, item.amount, false, EconomySource.Compromised);
            }

            IsoEngine.BaseCameraController camera = ReferenceHolder.Get().engine.MainCamera;
            // A duration of 0 moves the camera to the zone at once, before the feature's popup is
            // opened.
            camera.SmoothMoveToPoint(zone, 0f);
            feature.OnClick();
            LockedFeaturePopupController popup = UIManager.onGetPanelReference(UiPanel.LockedFeature).GetComponentInChildren<LockedFeaturePopupController>(true);
            // The popup must report the same unlock level that the player was raised to.
            Assert.Equal(level, popup.data.unlockLevel);
            TestGame.Tap(popup.GetComponent<LockedFeaturePopup>().GetConfirmButton());
            // Thirty frames let the unlock hover open and fit itself on screen before the camera
            // check.
            TestGame.Step(30);
            Assert.InRange(Vector3.Distance(zone, camera.LookingAt), 0f, 2f); // the hover, fitted on screen, keeps the zone in view
            // buyWithDiamondsCustomButton speeds the build up. Ten frames then let the game apply
            // it before the unpacking tap.
            TestGame.Field<CustomButton>(SimpleUI.UnlockFeatureHover.GetActive(), "buyWithDiamondsCustomButton").OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
            TestGame.Step(10);
            feature.OnClick(); // unpacked, it starts its guide
            return state;
        }

        /// <summary>A seed of the plot's open hover held, carried over the plot as the player sees it and dropped there.</summary>
        static void DropTheSeedOn(FloraHoverElement seed, FloraProductionMachine plot)
        {
            // The pointer is pressed on the seed first, so the press and the element's
            // pointer-down happen on the same frame.
            Input.Press(seed.transform.position);
            seed.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current)); // as the event system hands the press to the element under it
            TestGame.Step(2);
            // The plot's world position is turned into a screen point through the main camera, so
            // the drop lands where the player sees the plot.
            Input.Press(ReferenceHolder.Get().engine.MainCamera.GetComponent<Camera>().WorldToScreenPoint(plot.transform.position));
            TestGame.Step(2);
            Input.Release();
            // Two frames after the release let the drop be handled before callers check the plot.
            TestGame.Step(2);
        }

        [Fact]
        public void AnOrchardPatchOpensOnATapOnceItsLevelIsReached()
        {
            TestGame.StartToMainScene();
            // The first OrchardPatchUnit in the scene is used. At the start level, a tap must
            // neither unlock it nor disable its collider.
            OrchardPatchUnit patch = Object.FindObjectOfType<OrchardPatchUnit>(); // opens from level 2
            GameObject patchObject = patch.gameObject;
            Collider collider = patch.GetComponent<Collider>();
            bool unlocked = false;
            // The handler only sets a flag, so the assertions show whether the tap raised the
            // unlock notification.
            NotificationCenter.Instance.OrchardPatchUnitUnlocked.Notification += e => unlocked = true;

            // SendMessage calls the component's OnMouseDown directly, in the same way as a mouse
            // press on the collider.
            patchObject.SendMessage("OnMouseDown");
            Assert.False(unlocked);
            Assert.True(collider.enabled);
            GameState.Get().LevelTo(2, EconomySource.Compromised);
            patchObject.SendMessage("OnMouseDown");

            // Once level 2 is reached, the tap unlocks the patch, disables its collider, shows the
            // open sprite and hides the closed one.
            Assert.True(unlocked);
            Assert.False(collider.enabled);
            Assert.True(TestGame.Field<GameObject>(patch, "openSprite").activeSelf);
            Assert.False(TestGame.Field<GameObject>(patch, "closeSprite").activeSelf);
        }

        /// <summary>A player's tap on a Unity button on the object (only a shown, interactable one takes it).</summary>
        static void Tap(GameObject control)
        {
            // The event data has no EventSystem. If the object has no Button, GetComponent yields
            // null and the call throws, failing the test.
            control.GetComponent<UnityEngine.UI.Button>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
        }
    }
}
