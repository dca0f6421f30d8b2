/*
 * Each test starts the game to its main scene, lifts level and wallet straight through GameState,
 * then walks one building flow as a player would. It clicks map objects, taps popup buttons
 * reached through UIManager's panels, and advances frames with TestGame.Step or the clock with
 * PlayerLoop.Advance. Private buttons, labels and controllers are read with TestGame.Field or
 * plain reflection, and plain Unity buttons go through the Tap helper at the end. Most wallet
 * amounts are read after the test's own grants, so each check compares a before and after value
 * that differ only by the charge. The assertions then read the game's own state: coins and
 * diamonds, object and feature states, the panel stack and the strings objects save to.
 */
using System.Reflection;
using Hospital;
using IsoEngine;
using MireTra;
using MyBeautyFactory;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Building the spa in the started game: naming it, buying land, unlocking features, renovating, mastery and
    /// obstacles, each through the game's own popups and objects.
    /// </summary>
    public class BuildingTests
    {
        [Fact]
        public void NamingTheSpaSetsTheNameAndTheSignWhichShowsItAfterARestart()
        {
            TestGame.StartToMainScene();
            GameState.Get().LevelTo(3, EconomySource.Compromised);
            BeautySpalNameSign sign = ReferenceHolder.Get().BeautySpaNameSign;

            sign.OnClick();
            // The true argument also searches inactive children, so the text panel is found
            // however the popup's objects are switched on.
            TextInputPanelUI input = UIManager.onGetPanelReference(UiPanel.BeautySpaNamePopup).GetComponentInChildren<TextInputPanelUI>(true);
            // The name is typed and confirmed in one chain, and one frame is stepped before the
            // checks read the result.
            TestGame.Type(input, "Lotus Garden").PressDone();
            TestGame.Step(1);

            Assert.Equal("Lotus Garden", GameState.Get().HospitalName);
            Assert.Equal("Lotus Garden", sign.nameOnSign.text);
            Assert.False(UIManager.isPanelOnStack(UiPanel.BeautySpaNamePopup));

            // Restart rebuilds the scene, so the sign is fetched again from ReferenceHolder; the
            // old reference would only show the text set before the restart.
            TestGame.Restart();
            Assert.Equal("Lotus Garden", ReferenceHolder.Get().BeautySpaNameSign.nameOnSign.text);
        }

        [Fact]
        public void BuyingAnAreaOnOfferPaysCoinsAndOpensTheGround()
        {
            TestGame.StartToMainScene();
            HospitalAreasMapController map = HospitalAreasMapController.Map;
            GameState state = GameState.Get();
            // The 100000 coins cover the land's price whatever it is, so the purchase cannot fail
            // for want of coins.
            state.AddResource(ResourceType.Coin, 100000, EconomySource.Compromised, false);
            state.LevelTo(HospitalAreasMapController.LAND_EXPAND_LEVEL_UNLOCK, EconomySource.Compromised);
            map.AreasToBuyAvailable = true; // opened by the bridge
            // Read after the grants, so the later check sees only the price of the land.
            int coins = state.CoinAmount;
            // The tap on ground still for sale (see MapTests), then the popup's buy button.
            typeof(HospitalAreasMapController).GetMethod("DefaultTouch", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(map, new object[] { new Vector2i(62, 62) });
            // The private touch handler is reached through reflection with tile (62, 62); the
            // expand popup on the stack shows the tap was taken as a land purchase.
            Assert.True(UIManager.isPanelOnStack(UiPanel.ExpandPopup));
            ExpandPopupController popup = UIManager.onGetPanelReference(UiPanel.ExpandPopup).GetComponentInChildren<ExpandPopupController>(true);
            // A price above zero keeps the coin check from passing when nothing was charged.
            Assert.True(popup.data.price > 0);
            // TestGame.Field reads the popup's private buyButton field; tapping it is the player's
            // buy.
            TestGame.Tap(TestGame.Field<ButtonUI>(popup.GetComponent<ExpandPopupUI>(), "buyButton"));

            Assert.Equal(coins - popup.data.price, state.CoinAmount);
            // A RelaxRoom9 is then made on the same tile and dropped, and its success callback
            // setting placed is taken as proof the bought ground now holds buildings.
            RotatableObject room = map.GenerateSimpleRotatableItem(map.GetPrefabInfo("RelaxRoom9"), Rotation.North, new Vector2i(62, 62));
            bool placed = false;
            RotatableSimpleController.Active.StopDragging(StopDraggingType.AcceptPosition, () => placed = true, null);
            Assert.True(placed);
        }

        [Fact]
        public void ALockedFeatureIsPaidSpedUpForThePriceItsHoverShowsAndIsUnpacked()
        {
            TestGame.StartToMainScene();
            GameState state = GameState.Get();
            state.LevelTo(26, EconomySource.Compromised); // the salt field's level (UpgradeUseCase_31.featureUnlockLevels)
            // Coins and diamonds are granted up front, for the unlock and for the later diamond
            // speed-up.
            state.AddResource(ResourceType.Coin, 100000, EconomySource.Compromised, false);
            state.AddResource(ResourceType.Diamonds, 1000, EconomySource.Compromised, false);
            SaltExtraction zone = Object.FindObjectOfType<SaltExtraction>(); // the concierge is held by the tutorial
            // GetNeededResources lists the feature's cost; each Medicine entry is granted in the
            // amount it asks, through the overload that takes the medicine before the amount.
            foreach (NeededResource item in ReferenceHolder.Get().unlockableStaticsController.GetNeededResources(zone.GetLockedFeatureType()))
            {
                if (item.resourceType == ResourceType.Medicine) state.AddResource(item.medicine, item.amount, false, EconomySource.Compromised); // the items it asks besides coins
            }
            // Read after all grants, so a lower amount later means the unlock took coins.
            int coins = state.CoinAmount;

            zone.OnClick();
            Assert.True(UIManager.isPanelOnStack(UiPanel.LockedFeature));
            MireTra.LockedFeaturePopup popup = UIManager.onGetPanelReference(UiPanel.LockedFeature).GetComponentInChildren<MireTra.LockedFeaturePopup>(true);
            Assert.Equal("SEA_SALT_FIELS_AREA", TestGame.Field<I2.Loc.Localize>(popup, "title").GetComponent<TMPro.TextMeshProUGUI>().text); // its hover's term (LockedFeatureTitleDataBase.json)
            Assert.Equal("GO", TestGame.Field<I2.Loc.Localize>(popup, "confirmButtonLocalize").GetComponent<TMPro.TextMeshProUGUI>().text);
            // Tapping the confirm button starts the unlock.
            TestGame.Tap(popup.GetConfirmButton());

            // Status unlocking together with fewer coins shows the unlock was paid but is not
            // finished yet.
            Assert.Equal(UnlockableData.FeatureStatus.unlocking, ReferenceHolder.Get().unlockableStaticsController.GetFeatureUnlockingStatus(zone.GetLockedFeatureType()));
            Assert.True(state.CoinAmount < coins);
            // Its hover shows the price of the speed-up, which its diamond button charges.
            SimpleUI.UnlockFeatureHover hover = SimpleUI.UnlockFeatureHover.GetActive();
            // The hover's buyCost label is parsed as a whole number; int.Parse throws on any other
            // text, which fails the test.
            int price = int.Parse(TestGame.Field<TMPro.TextMeshProUGUI>(hover, "buyCost").text);
            int diamonds = state.DiamondAmount;
            TestGame.Field<CustomButton>(hover, "buyWithDiamondsCustomButton").OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
            // The drop must equal the label, tying the shown price to the charge.
            Assert.Equal(diamonds - price, state.DiamondAmount);
            TestGame.Step(10); // the unlock's timer sees it paid
            Assert.Equal(UnlockableData.FeatureStatus.readyToUnpack, ReferenceHolder.Get().unlockableStaticsController.GetFeatureUnlockingStatus(zone.GetLockedFeatureType()));

            // A click on the zone in readyToUnpack unpacks it; five frames pass before the status
            // is read.
            zone.OnClick();
            TestGame.Step(5);
            Assert.Equal(UnlockableData.FeatureStatus.unlocked, ReferenceHolder.Get().unlockableStaticsController.GetFeatureUnlockingStatus(zone.GetLockedFeatureType()));
            // The synchronizer's save string must hold the feature as type@unlocked, so the new
            // status is part of what is saved.
            Assert.Contains(zone.GetLockedFeatureType() + "@" + UnlockableData.FeatureStatus.unlocked, UnlockableStaticFeaturesSynchronizer.Instance.SaveToString());
        }

        [Fact]
        public void TheBoutiqueUnlockedFreeThroughItsPopupIsUnpackedAndOpensTheMarket()
        {
            TestGame.StartToMainScene();
            GameState state = GameState.Get();
            state.LevelTo(10, EconomySource.Compromised); // the statics unlock from level 10
            // ReferenceHolder's Pharmacy is the object this test calls the boutique; its status is
            // read under LockedFeature.beautique.
            Pharmacy boutique = ReferenceHolder.Get().Pharmacy;

            boutique.OnClick();
            // No coins or items are granted in this test, so the popup closing after its confirm
            // and the status moving on show the unlock costs nothing.
            TestGame.Tap(UIManager.onGetPanelReference(UiPanel.LockedFeature).GetComponentInChildren<MireTra.LockedFeaturePopup>(true).GetConfirmButton());
            Assert.False(UIManager.isPanelOnStack(UiPanel.LockedFeature));
            TestGame.Step(10); // its unlock takes no time: the timer ends at once
            Assert.Equal(UnlockableData.FeatureStatus.readyToUnpack, ReferenceHolder.Get().unlockableStaticsController.GetFeatureUnlockingStatus(LockedFeature.beautique));
            // The first click after readyToUnpack unpacks it, and five frames later it is
            // unlocked.
            boutique.OnClick();
            TestGame.Step(5);
            Assert.Equal(UnlockableData.FeatureStatus.unlocked, ReferenceHolder.Get().unlockableStaticsController.GetFeatureUnlockingStatus(LockedFeature.beautique));
            // A further click on the unlocked boutique must open the market screen, checked next.
            boutique.OnClick();

            Assert.True(UIManager.isPanelOnStack(UiPanel.MarketScreen));
        }

        [Fact]
        public void ALockedRelaxHutIsUnlockedFromItsTapAtItsLevelAndUnpackedWaitsForItsClient()
        {
            TestGame.StartToMainScene();
            GameState.Get().LevelTo(5, EconomySource.Compromised);
            // The cast throws if RelaxRoom3 is not a HospitalRoom, which fails the test early.
            HospitalRoom hut = (HospitalRoom)HospitalAreasMapController.Map.FindRotatableObject("RelaxRoom3");
            Assert.Equal(RotatableObject.State.locked, hut.state);
            // The controller is taken before any click; true lets the lookup reach inactive
            // objects, and the same component then serves both attempts.
            MireTra.LockedFeaturePopupController popup = UIManager.onGetPanelReference(UiPanel.LockedFeature).GetComponentInChildren<MireTra.LockedFeaturePopupController>(true);

            hut.OnClick();
            Assert.Equal(6, popup.data.unlockLevel); // the first hut's level (DrawerDatabase.json, the tutorial's level 6)
            Assert.False(TestGame.Field<I2.Loc.Localize>(popup.GetComponent<MireTra.LockedFeaturePopup>(), "relaxDescriptionLocalization").gameObject.activeInHierarchy); // shown from its level on
            TestGame.Tap(popup.GetComponent<MireTra.LockedFeaturePopup>().GetConfirmButton()); // below its level the button only closes the popup
            // Still locked after the tap confirms the below-level attempt changed nothing.
            Assert.Equal(RotatableObject.State.locked, hut.state);
            // At level 6 the same click and confirm now build the hut.
            GameState.Get().LevelTo(6, EconomySource.Compromised);
            hut.OnClick();
            Assert.True(UIManager.isPanelOnStack(UiPanel.LockedFeature));
            TestGame.Tap(popup.GetComponent<MireTra.LockedFeaturePopup>().GetConfirmButton());
            Assert.Equal(RotatableObject.State.waitingForUser, hut.state); // built at once while the tutorial runs
            // The tap on the finished hut unpacks it; the checks then want it working and its bed
            // waiting for a patient.
            hut.OnClick();

            Assert.Equal(RotatableObject.State.working, hut.state);
            // The bed is found through the map's bed system by its room.
            Assert.Equal(HospitalBed.BedStatus.WaitForPatient, HospitalAreasMapController.Map.hospitalBedSystem.GetBedWithIDFromRoom(hut).BedState);
        }

        [Fact]
        public void ALockedIncomeStationIsBoughtBuiltAndUnpackedIntoItsCoinTimer()
        {
            TestGame.StartToMainScene();
            GameState state = GameState.Get();
            state.LevelTo(2, EconomySource.Compromised); // the coffee kiosk's level (DrawerDatabase.json)
            state.AddDiamonds(27, EconomySource.Compromised); // its price (LockedFeaturesDataHolder)
            ResourceSpawnerDecoration station = (ResourceSpawnerDecoration)HospitalAreasMapController.Map.FindRotatableObject("coffee_kiosk");

            station.OnClick();
            TestGame.Tap(UIManager.onGetPanelReference(UiPanel.LockedFeature).GetComponentInChildren<MireTra.LockedFeaturePopup>(true).GetConfirmButton());
            // Zero is left only if the charge equals the 27 granted with no other diamonds on
            // hand, so this pins the price.
            Assert.Equal(0, state.DiamondAmount);
            // The clock runs BuildStartTime plus a 60-second margin, so the build is over when the
            // state is checked.
            PlayerLoop.Advance(station.BuildStartTime + 60, 600f);
            Assert.Equal(RotatableObject.State.waitingForUser, station.state);
            station.OnClick();
            TestGame.Step(60); // the unwrap animation, then frames of the working station

            // Its coins come one interval on (600 s, DrawerDatabase.json); from there ProductionTests collects them.
            Assert.IsType<ResourceSpawnerDecorationGeneratingState>(station.GetResourceSpawnerDecorationState());
            // ToString's second ';' field is read as the coins' due time; minus the server time it
            // must lie in 597 to 600, e.g. a 600 s timer with 3 s gone in the stepped frames gives
            // 597.
            Assert.InRange(long.Parse(station.ToString().Split(';')[1]) - ServerTime.getTime(), 597, 600);
            // TestGame.Log must hold no line naming ResourceSpawnerDecoration.IsoUpdate after the
            // working station's frames.
            Assert.DoesNotContain(TestGame.Log, line => line.Contains("ResourceSpawnerDecoration.IsoUpdate"));
        }

        [Fact]
        public void AMasteryUpgradeRaisesTheLevelAndShortensTheTreatmentTime()
        {
            TestGame.StartToMainScene();
            HospitalAreasMapController map = HospitalAreasMapController.Map;
            GameState.Get().LevelTo(10, EconomySource.Compromised);
            // A Massage room is made at (90, 70), cast to DiagnosticRoom, and dropped by accepting
            // the position with no callbacks.
            DiagnosticRoom room = (DiagnosticRoom)map.GenerateSimpleRotatableItem(map.GetPrefabInfo("Massage"), Rotation.North, new Vector2i(90, 70));
            RotatableSimpleController.Active.StopDragging(StopDraggingType.AcceptPosition, null, null);
            Assert.Equal(1, room.CurrentMasteryLevel);
            float timeMultiplier = room.DiagnosisTimeMasteryMultiplier;
            Assert.True(room.CanUpdateMastery());

            // notBought starts true and BuyUpgrade can clear it through ref; false afterwards is
            // the sign the purchase went through.
            bool notBought = true;
            room.BuyUpgrade(ref notBought);

            Assert.False(notBought);
            Assert.Equal(2, room.CurrentMasteryLevel);
            Assert.True(room.DiagnosisTimeMasteryMultiplier < timeMultiplier);
            // The saved string ends with the new mastery level.
            Assert.EndsWith(";2", room.ToString());
        }

        [Fact]
        public void AShopItemIsPlacedAcceptedInTheRotatePopupPaidInCoinsAndItsBuildSpedUpFromItsHoverForThePriceShown()
        {
            TestGame.StartToMainScene();
            GameState state = GameState.Get();
            state.LevelTo(5, EconomySource.Compromised);
            state.AddResource(ResourceType.Coin, 100000, EconomySource.Compromised, false);
            int coins = state.CoinAmount;
            string added = null;
            // The handler records the tag of each building the notification center reports added,
            // so the buy can be checked before placement.
            NotificationCenter.Instance.BuildingToMapAdded.Notification += e => added = e.Rotation.infos.Tag;
            ShopInitializer shop = UIManager.onGetPanelReference(UiPanel.ShopScreen).GetComponent<ShopInitializer>();
            // The panel is shown and then filled by InitializeShop; two frames later the scrolls
            // hold their views.
            UIManager.onShowPanel(UiPanel.ShopScreen);
            shop.InitializeShop();
            TestGame.Step(2);
            // ShopInitializer keeps its screen in the private field shop, read through reflection.
            ShopScreenController screen = (ShopScreenController)typeof(ShopInitializer).GetField("shop", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shop);
            // Enumerable.First throws when no category view is Cat2, failing the test; that view's
            // panelButton is tapped to open the category.
            TestGame.Tap(TestGame.Field<ButtonUI>(System.Linq.Enumerable.First(screen.GetCategoriesScroll().GetViews(), v => v.data.ShopCategory == ShopCategory.Cat2).GetComponent<ShopCategoryPanelUI>(), "panelButton"));
            TestGame.Step(2);
            Assert.Contains(screen.GetItemsScroll().GetViews(), v => v.data.buildingTag == "FacialCareProductMaker"); // the production machines are sold beside the rooms
            TestGame.Tap(TestGame.Field<ButtonUI>(System.Linq.Enumerable.First(screen.GetItemsScroll().GetViews(), v => v.data.buildingTag == "FootSpa").GetComponent<ShopItemPanelUI>(), "buyButton"));
            TestGame.Step(2);

            // The added notification already names FootSpa, before the position is accepted.
            Assert.Equal("FootSpa", added);
            RotatableSimpleController placing = RotatableSimpleController.Active;
            Assert.Equal("FootSpa", placing.GetRotatableObject().Tag);
            Assert.True(UIManager.isPanelOnStack(UiPanel.RotateUI));
            placing.MoveTo(new Vector2i(90, 70));
            RotatePopup popup = UIManager.onGetPanelReference(UiPanel.RotateUI).GetComponent<RotatePopup>();
            Rotation rotation = placing.GetRotatableObject().actualRotation;
            // The rotate button is a Unity button on a GameObject field, so the Tap helper clicks
            // it; the rotation read before must change.
            Tap(TestGame.Field<GameObject>(popup, "rotateButton"));
            Assert.NotEqual(rotation, placing.GetRotatableObject().actualRotation);
            popup.acceptButton.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
            TestGame.Step(2);

            // 300 coins is the FootSpa's charge; the placement test further down expects the same.
            Assert.Equal(coins - 300, state.CoinAmount);
            // The map's lookup by tag must return the placed object itself.
            Assert.Same(placing.GetRotatableObject(), HospitalAreasMapController.Map.FindRotatableObject("FootSpa"));
            Assert.Equal(RotatableObject.State.building, placing.GetRotatableObject().state);
            Assert.False(UIManager.isPanelOnStack(UiPanel.RotateUI));

            placing.GetRotatableObject().OnClick(); // a tap on the building under construction
            SimpleUI.BuildingHover hover = SimpleUI.BuildingHover.GetActive();
            Assert.NotNull(hover);
            // The time-left label must hold some text while the item builds.
            Assert.NotEqual("", TestGame.Field<TMPro.TextMeshProUGUI>(hover, "timeLeftText").text);
            int price = int.Parse(TestGame.Field<TMPro.TextMeshProUGUI>(hover, "speedUpCostText").text);
            Assert.True(price > 0);
            // Exactly the shown price is granted, so zero diamonds afterwards means the charge
            // matched the label, given none were held before.
            state.AddDiamonds(price, EconomySource.Compromised);
            TestGame.Field<UnityEngine.UI.Button>(hover, "speedUpButton").OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
            Assert.Equal(0, state.DiamondAmount);
            // The speed-up finishes the build at once and closes the hover.
            Assert.Equal(RotatableObject.State.waitingForUser, placing.GetRotatableObject().state);
            Assert.Null(SimpleUI.BuildingHover.GetActive());
        }

        [Fact]
        public void AnExternalRoomIsRenovatedForItsPriceAndTimeAndOpensForItsExperience()
        {
            TestGame.StartToMainScene();
            GameState state = GameState.Get();
            state.LevelTo(5, EconomySource.Compromised);
            state.AddResource(ResourceType.Coin, 100000, EconomySource.Compromised, false);
            // The room is built from a saved-object string at (90, 70) facing North, not bought in
            // the shop.
            ExternalRoom room = (ExternalRoom)RotatableObjectGenerator.CreateRotatableObject("PlayRoom$(90,70)/North/working/null/;toRenew!0", 0f);
            int coins = state.CoinAmount;
            int exp = state.ExperienceAmount;

            room.OnClick();
            TestGame.Step(3);
            Assert.True(UIManager.isPanelOnStack(UiPanel.RenovatePopup));
            // The popup's controller sits in the private field renovateScreen of its initializer.
            RenovateController screen = (RenovateController)typeof(RenovatePopupInitializer).GetField("renovateScreen", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UIManager.onGetPanelReference(UiPanel.RenovatePopup).GetComponent<RenovatePopupInitializer>());
            // The popup shows the cost as text, so it is compared with the cost's string form.
            Assert.Equal(room.roomInfo.RenovationCost.ToString(), screen.data.amountNeeded);
            TestGame.Tap(TestGame.Field<ButtonUI>(screen.GetComponent<RenovatePopupUI>(), "renovateButton"));

            Assert.Equal(coins - room.roomInfo.RenovationCost, state.CoinAmount);
            Assert.Equal(ExternalRoom.EExternalHouseState.renewing, room.ExternalHouseState);
            // A positive time left confirms the renovation is running and was not finished at
            // once.
            Assert.True(room.GetTimeToEndRenovation() > 0);
            // EmulateTime passes the full renovation time on the room itself, without stepping the
            // player loop.
            room.EmulateTime(room.roomInfo.RenovatingTimeSeconds);
            Assert.Equal(ExternalRoom.EExternalHouseState.readyToOpen, room.ExternalHouseState);
            // A tap in readyToOpen opens the room, which must add exactly its ExpRecived to the
            // experience.
            room.OnClick();
            Assert.Equal(ExternalRoom.EExternalHouseState.renewed, room.ExternalHouseState);
            Assert.Equal(exp + room.roomInfo.ExpRecived, state.ExperienceAmount);
        }

        [Fact]
        public void AnObstacleIsRemovedWithItsToolFromItsHoverAndFreesItsTiles()
        {
            TestGame.StartToMainScene();
            GameState state = GameState.Get();
            state.LevelTo(4, EconomySource.Compromised); // obstacles open their hover from level 4
            MedicineRef saw = ObstacleType.tree.GetObstacleRemovalTool();
            // Two saws are given so one must remain; a count of 1 afterwards shows exactly one was
            // spent.
            state.AddResource(saw, 2, false, EconomySource.Compromised);
            RemovableDecoration tree = (RemovableDecoration)RotatableObjectGenerator.CreateRotatableObject("tree1$(90,70)/North/working/null/;Obst_90_70", 0f);
            // The tree also occupies tile (91, 71), one off its anchor, and that tile is checked
            // again after removal.
            Assert.Same(tree, HospitalAreasMapController.Map.GetRotatableObject(new Vector2i(91, 71)));

            tree.OnClick();
            RemoveObstacleHover hover = RemoveObstacleHover.GetActive();
            Assert.NotNull(hover);
            RemoveHoverElement tool = hover.GetRemoveElement();
            // The tool element is pressed and released as a finger would, and three frames then
            // let the removal finish.
            tool.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null));
            tool.OnPointerUp(new UnityEngine.EventSystems.PointerEventData(null));
            TestGame.Step(3);

            Assert.Equal(1, state.GetCureCount(saw));
            Assert.Null(HospitalAreasMapController.Map.FindRotatableObject("tree1"));
            Assert.Null(HospitalAreasMapController.Map.GetRotatableObject(new Vector2i(91, 71)));
        }

        [Fact]
        public void TheBridgeIsPaidBuiltOnItsTimerUnpacksOnceForItsExperienceAndOpensTheLandForSale()
        {
            TestGame.StartToMainScene();
            GameState state = GameState.Get();
            state.LevelTo(HospitalAreasMapController.LAND_EXPAND_LEVEL_UNLOCK, EconomySource.Compromised);
            state.AddResource(ResourceType.Coin, 100000, EconomySource.Compromised, false);
            foreach (NeededResource item in ReferenceHolder.Get().unlockableStaticsController.GetNeededResources(LockedFeature.bridge))
            {
                if (item.resourceType == ResourceType.Medicine) state.AddResource(item.medicine, item.amount, false, EconomySource.Compromised); // the items it asks besides coins
            }
            RotatableToUnlock bridge = (RotatableToUnlock)HospitalAreasMapController.Map.FindRotatableObject("bridge");
            // The bridge starts locked; this object state is separate from the building state
            // checked after payment.
            Assert.Equal(RotatableToUnlock.UnlockableObjectState.locked, bridge.GetObjectState());
            int coins = state.CoinAmount;

            bridge.OnClick();
            Assert.True(UIManager.isPanelOnStack(UiPanel.LockedFeature));
            TestGame.Tap(UIManager.onGetPanelReference(UiPanel.LockedFeature).GetComponentInChildren<MireTra.LockedFeaturePopup>(true).GetConfirmButton());

            Assert.True(state.CoinAmount < coins);
            Assert.Equal(RotatableObject.State.building, bridge.state);
            // The test treats BuildStartTime as the time left of the build; it must be positive
            // for the price drop below to be seen.
            float left = bridge.BuildStartTime;
            Assert.True(left > 0);
            bridge.OnClick(); // its hover shows the speed-up's price, which goes down with the time left
            TMPro.TextMeshProUGUI price = TestGame.Field<TMPro.TextMeshProUGUI>(SimpleUI.BuildingHover.GetActive(), "speedUpCostText");
            int early = int.Parse(price.text);
            // The clock moves to 600 s before the end; e.g. with left 7200 Advance gets 6600, and
            // Mathf.Max(60, 144) = 144 as its second argument.
            PlayerLoop.Advance(left - 600, Mathf.Max(60f, left / 50));
            // The same label, still shown, now holds a lower price.
            Assert.True(int.Parse(price.text) < early);
            // 660 s covers the last 600 s plus a minute, after which the bridge waits for its
            // unpacking tap.
            PlayerLoop.Advance(660, 60);
            Assert.Equal(RotatableObject.State.waitingForUser, bridge.state);
            int exp = state.ExperienceAmount;
            bridge.OnClick();
            bridge.OnClick(); // a second tap while the unwrap animation plays must not unpack it again
            TestGame.Step(60);
            // A positive reward keeps the next check from passing when no experience was given.
            Assert.True(bridge.GetInfos().ExpForUnlocking > 0);
            // The experience rose by the reward once, though the bridge was tapped twice.
            Assert.Equal(exp + bridge.GetInfos().ExpForUnlocking, state.ExperienceAmount);

            Assert.Equal(RotatableToUnlock.UnlockableObjectState.unlocked, bridge.GetObjectState());
            // Unlocking the bridge sets AreasToBuyAvailable, the flag the land purchase test sets
            // by hand.
            Assert.True(HospitalAreasMapController.Map.AreasToBuyAvailable);
            Assert.EndsWith("@unlocked", bridge.ToString());
        }

        [Fact]
        public void PlacingOverAnObstacleSpendsItsToolOrItsPriceInDiamondsClearsItAndPlacesTheItem()
        {
            TestGame.StartToMainScene();
            GameState state = GameState.Get();
            state.AddResource(ResourceType.Coin, 100000, EconomySource.Compromised, false);
            MedicineRef saw = ObstacleType.tree.GetObstacleRemovalTool();
            HospitalAreasMapController map = HospitalAreasMapController.Map;
            // The removal popup is fetched once and used for both cases.
            RemoveObstaclePopup popup = UIManager.onGetPanelReference(UiPanel.RemoveObstacleUI).GetComponent<RemoveObstaclePopup>();

            // With a saw, its accept button spends the saw.
            state.AddResource(saw, 1, false, EconomySource.Compromised);
            // The tree at (92, 72) lies under the FootSpa made at (90, 70), so accepting that spot
            // needs the tree cleared first.
            RotatableObjectGenerator.CreateRotatableObject("tree1$(92,72)/North/working/null/;Obst_92_72", 0f);
            RotatableObject room = map.GenerateSimpleRotatableItem(map.GetPrefabInfo("FootSpa"), Rotation.North, new Vector2i(90, 70));
            int coins = state.CoinAmount;
            bool placed = false;
            RotatableSimpleController.Active.StopDragging(StopDraggingType.AcceptPosition, () => placed = true, null);
            Tap(popup.acceptRemovingButton);
            TestGame.Step(3);

            Assert.True(placed);
            Assert.Equal(0, state.GetCureCount(saw));
            // Coins drop by the item's 300 only; the saw, not money, paid for the clearing.
            Assert.Equal(coins - 300, state.CoinAmount);
            Assert.Null(map.FindRotatableObject("tree1"));
            // The room now owns the tree's old tile.
            Assert.Same(room, map.GetRotatableObject(new Vector2i(92, 72)));

            // Without a saw, the popup (its diamond button hidden since) offers the tree's clearing for the saw's price in diamonds.
            RotatableObjectGenerator.CreateRotatableObject("tree1$(92,82)/North/working/null/;Obst_92_82", 0f);
            // The second FootSpa at (90, 80) covers the tree at (92, 82) in the same way.
            room = map.GenerateSimpleRotatableItem(map.GetPrefabInfo("FootSpa"), Rotation.North, new Vector2i(90, 80));
            // The saw's diamond price comes from its medicine entry in ResourcesHolder.
            int price = ResourcesHolder.Get().medicines.cures[(int)saw.type].medicines[saw.id].DiamondPrice;
            // Read before the grant: with D on hand the grant gives D + price and the clearing
            // takes price, leaving D.
            int diamonds = state.DiamondAmount;
            state.AddResource(ResourceType.Diamonds, price, EconomySource.Compromised);
            placed = false;
            RotatableSimpleController.Active.StopDragging(StopDraggingType.AcceptPosition, () => placed = true, null);
            Assert.True(UIManager.isPanelOnStack(UiPanel.RemoveObstacleUI));
            // The diamond button pays for the saw the player lacks and clears the tree.
            Tap(popup.buyWithDiamondsButton);
            TestGame.Step(3);

            Assert.True(placed);
            Assert.Equal(diamonds, state.DiamondAmount);
            Assert.Null(map.FindRotatableObject("tree1"));
            Assert.Same(room, map.GetRotatableObject(new Vector2i(92, 82)));
        }

        [Fact]
        public void ADecorationIsBoughtInTheShopAndPutIntoStorageFromTheRotatePopup()
        {
            TestGame.StartToMainScene();
            GameState state = GameState.Get();
            state.LevelTo(4, EconomySource.Compromised); // the decorations open at level 4
            // 1000 coins cover the path tile's 10-coin price checked below.
            state.AddResource(ResourceType.Coin, 1000, EconomySource.Compromised, false);
            int coins = state.CoinAmount;
            ShopInitializer shop = UIManager.onGetPanelReference(UiPanel.ShopScreen).GetComponent<ShopInitializer>();
            UIManager.onShowPanel(UiPanel.ShopScreen);
            shop.InitializeShop();
            ShopScreenController screen = (ShopScreenController)typeof(ShopInitializer).GetField("shop", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shop);
            TestGame.Tap(TestGame.Field<ButtonUI>(System.Linq.Enumerable.First(screen.GetCategoriesScroll().GetViews(), v => v.data.ShopCategory == ShopCategory.Cat3).GetComponent<ShopCategoryPanelUI>(), "panelButton"));
            TestGame.Tap(TestGame.Field<ButtonUI>(System.Linq.Enumerable.First(screen.GetItemsScroll().GetViews(), v => v.data.buildingTag == "decoPath7").GetComponent<ShopItemPanelUI>(), "buyButton"));
            RotatePopup popup = UIManager.onGetPanelReference(UiPanel.RotateUI).GetComponent<RotatePopup>();
            RotatableSimpleController.Active.MoveTo(new Vector2i(90, 80));
            popup.acceptButton.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
            Tap(popup.transform.Find("rejectButton").gameObject); // no second one: the popup offers another path tile after the first
            Assert.False(UIManager.isPanelOnStack(UiPanel.RotateUI));
            RotatableObject path = HospitalAreasMapController.Map.FindRotatableObject("decoPath7");
            Assert.Equal(coins - 10, state.CoinAmount); // its price in DrawerDatabase.json

            // Held long enough, the placed decoration opens the rotate popup, whose Store button puts it away.
            path.OnMouseDown();
            PlayerLoop.Advance(2, 1f);
            path.OnMouseDrag();
            Tap(TestGame.Field<GameObject>(popup, "storeButton"));
            TestGame.Step(2);

            // GameState.StoredObjects counts stored copies by tag; one means exactly this path
            // went in.
            Assert.Equal(1, GameState.StoredObjects["decoPath7"]);
            Assert.Null(HospitalAreasMapController.Map.FindRotatableObject("decoPath7", false));
        }

        /// <summary>A player's tap on a Unity button on the object (only a shown, interactable one takes it).</summary>
        static void Tap(GameObject control)
        {
            control.GetComponent<UnityEngine.UI.Button>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
        }
    }
}
