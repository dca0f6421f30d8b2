/*
 * Drives the started game through its social features end to end: a friend found by pasted code, a
 * visit to another save and back, gifts opened from the mailbox and sent to a friend, the
 * find-friends screen, help given on a spent plant patch, and boutique offers created, bought,
 * advertised and bought from the stall. Each test starts at the main scene and writes the other
 * player's rows straight into the tables through Put, always keyed "other". It then acts through
 * panels, cards and buttons as a player would, waiting with TestGame.Until on each asynchronous
 * result before it asserts.
 */
using System.Collections.Generic;
using Amazon;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;
using Hospital;
using MireTra;
using MyBeautyFactory;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The social jobs in the started game: a friend found by the code pasted into
    /// its popup, and a visit to another player's spa and back home.
    /// </summary>
    public class SocialTests
    {
        /// <summary>Another player's rows, written straight into the DynamoDB stand-in's tables.</summary>
        static void Put<T>(T row)
        {
            // The save is asynchronous, so the callback flips done and Until holds the caller
            // until the row is written; the result is not inspected, so a failed save also ends
            // the wait.
            bool done = false;
            Table().SaveAsync(row, result => done = true);
            TestGame.Until(() => done, 10);
        }

        /// <summary>
        /// Each call builds a new context over a new client, signed with the credentials
        /// CognitoEntry holds and pointed at EU West 1; every caller here runs it after
        /// StartToMainScene.
        /// </summary>
        static DynamoDBContext Table()
        {
            return new DynamoDBContext(new AmazonDynamoDBClient(CognitoEntry.Instance.Credentials, RegionEndpoint.EUWest1), new DynamoDBContextConfig());
        }

        [Fact]
        public void PastedFriendCodeFindsItsPlayer()
        {
            TestGame.StartToMainScene();
            // The row holds the code in upper case while the popup is typed "frnd42", so this test
            // passes only if the search finds the code from lower-case input.
            Put(new FriendCodesModel { code = "FRND42", SaveID = "other" });
            // The public row supplies the name the found friend carries; the Name assertion below
            // checks it comes from here.
            Put(new PublicSaveModel { SaveID = "other", Name = "Other Spa", Level = 5 });
            SocialPasteCodePopupInitializer popup = UIManager.onGetPanelReference(UiPanel.SocialPasteCodePopup).GetComponent<SocialPasteCodePopupInitializer>();

            // Initialize runs before the text panel is fetched from the popup's children.
            popup.Initialize();
            TextInputPanelUI input = popup.GetComponentInChildren<SocialPasteCodePopup>().GetFriendCodePanel();
            TestGame.Type(input, "frnd42").PressDone();
            // The search result panel reaching the stack is the sign that the lookup finished,
            // which can take up to 300 in Until's measure.
            TestGame.Until(() => UIManager.isPanelOnStack(UiPanel.FriendSearchResult), 300);

            IFollower friend = ReferenceHolder.Get().personalFriendCodeProvider.GetRecentlyAddedFriend();
            Assert.Equal("other", friend.SaveID);
            Assert.Equal("Other Spa", friend.Name);
            // The found friend must land both as the code provider's recent friend and in the
            // in-game friends list.
            Assert.NotNull(ReferenceHolder.Get().inGameFriendsProvider.GetFriendById("other"));
        }

        [Fact]
        public void VisitShowsTheOtherSpaReadOnlyAndReturnBringsThePlayerHome()
        {
            TestGame.StartToMainScene();
            // The player's own save is read back and re-keyed, so the visited spa is a copy of
            // this layout stored under "other" while the player's own row stays as it was.
            Save own = null;
            Table().LoadAsync<Save>(CognitoEntry.saveID, result => own = result.Result);
            TestGame.Until(() => own != null, 10);
            own.ID = "other";
            own.HospitalName = "Other Spa";
            // Dropping every existing snack bar entry first leaves exactly one snack bar, the one
            // added next, for FindRotatableObject to return.
            own.FieldObjectsData.RemoveAll(o => o.StartsWith("snack_bar$"));
            own.FieldObjectsData.Add("snack_bar$(102,92)/East/working/null//Generating;" + (ServerTime.getTime() - 1)); // the friend's snack bar, filled since
            Put(own);

            // The HospitalName set above is what the save state and the name sign must show once
            // the visit has loaded.
            VisitingController.Instance.Visit("other", false);
            TestGame.Until(() => VisitingController.Instance.IsVisiting, 300);
            Assert.True(HospitalAreasMapController.Map.VisitingMode);
            Assert.Equal("Other Spa", SaveLoadController.SaveState.HospitalName);
            Assert.Equal("Other Spa", ReferenceHolder.Get().BeautySpaNameSign.nameOnSign.text);
            ReferenceHolder.Get().Pharmacy.OnClick(); // the other player's boutique, still locked at its level
            Assert.False(UIManager.isPanelOnStack(UiPanel.MarketScreen));
            // The player's own level is raised, so the kiosk tap below is judged against the
            // visited spa, not against the visitor's own locks.
            GameState.Get().LevelTo(2, EconomySource.Compromised); // the coffee kiosk's level
            HospitalAreasMapController.Map.FindRotatableObject("coffee_kiosk").OnClick(); // the other player's locked income station
            Assert.False(UIManager.isPanelOnStack(UiPanel.LockedFeature));
            var snackBar = (ResourceSpawnerDecoration)HospitalAreasMapController.Map.FindRotatableObject("snack_bar");
            // The spawner needs frames to move into its ready state before the tap, or the
            // unchanged coin count would prove nothing.
            TestGame.Until(() => snackBar.GetResourceSpawnerDecorationState() is ResourceSpawnerDecorationReadyToCollectState, 60);
            int coins = GameState.Get().CoinAmount;
            snackBar.OnClick(); // the friend's, ready to collect
            Assert.Equal(coins, GameState.Get().CoinAmount); // its coins stay the friend's

            // The home button is read from a field of the HUD panel and tapped as the player
            // would.
            TestGame.Tap(TestGame.Field<ButtonUI>(UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>(), "homeButton")); // the home button of the visiting HUD
            TestGame.Step(30);

            Assert.False(VisitingController.Instance.IsVisiting);
            Assert.False(HospitalAreasMapController.Map.VisitingMode);
            // Coming home restores the player's own save ID in the save state.
            Assert.Equal(CognitoEntry.saveID, SaveLoadController.SaveState.ID);
        }

        /// <summary>The gifts waiting in this save's mailbox, read from the gift table.</summary>
        static List<GiftModel> Mailbox(string saveID)
        {
            List<GiftModel> gifts = null;
            // A failed read sets an empty list so the wait always ends; an error therefore reads
            // the same as an empty mailbox.
            GiftsDynamoConnector.Instance.GetGifts(saveID, result => gifts = result, ex => gifts = new List<GiftModel>());
            TestGame.Until(() => gifts != null, 60);
            return gifts;
        }

        [Fact]
        public void MailboxGiftFromAFriendIsOpenedIntoCoinsAndThanked()
        {
            TestGame.StartToMainScene();
            // Gifts open only from GiftsFeatureMinLevel, so the player is raised to exactly that
            // level.
            GameState.Get().LevelTo(GiftsAPI.Instance.GiftsFeatureMinLevel, EconomySource.LevelUpGift);
            // The gift row is keyed on the player's save, with "other" as its sender, the one the
            // thank-you must go back to.
            Put(new GiftModel { SaveID = CognitoEntry.saveID, ID = "other_1", SenderSaveID = "other", Timestamp = 1 });
            GiftsMailBoxStandObject mailbox = Object.FindObjectOfType<GiftsMailBoxStandObject>();
            TestGame.Step(60); // the stand controller shows the mailbox full
            int coins = GameState.Get().CoinAmount;

            mailbox.OnClick();
            // Inactive children are included, since the controller that will carry the gift data
            // may not be active yet.
            SocialScreenController[] screens = UIManager.onGetPanelReference(UiPanel.SocialScreen).GetComponentsInChildren<SocialScreenController>(true);
            SocialScreenController screen = null; // the mailbox's view of the screen, once its gifts are read
            // The assignment inside the condition keeps the controller found, so the tap below
            // uses the same one the wait saw.
            TestGame.Until(() => (screen = System.Array.Find(screens, s => s.data != null && s.data.openGiftsButtonData != null)) != null, 300);
            TestGame.Tap(TestGame.Field<ButtonUI2>(screen.GetComponent<SocialScreenUI>(), "openGiftsButton"));
            // GiftsAPI's own list emptying marks the gifts as opened before coins and tables are
            // checked.
            TestGame.Until(() => GiftsAPI.Instance.GetGifts().Count == 0, 300);
            TestGame.Step(30);

            // One gift was opened, so coins grow by one CreateReward amount.
            Assert.Equal(coins + GiftsAPI.Instance.CreateReward().amount, GameState.Get().CoinAmount);
            Assert.Empty(Mailbox(CognitoEntry.saveID));
            // Single requires exactly one row in the sender's mailbox, and that row must be the
            // thank-you.
            Assert.True(Assert.Single(Mailbox("other")).IsThankYouGift);
        }

        [Fact]
        public void GiftSentToAFriendReachesTheirMailboxAndCountsAgainstTheLimits()
        {
            TestGame.StartToMainScene();
            GameState.Get().LevelTo(GiftsAPI.Instance.GiftsFeatureMinLevel, EconomySource.LevelUpGift);
            Put(new PublicSaveModel { SaveID = "other", Name = "Other Spa", Level = 9 });
            // The friendship row makes "other" this player's friend; RefreshFriends then reads it
            // so the social screen can show a card.
            Put(new InGameFriendModel { MeSaveID = CognitoEntry.saveID, SaveID = "other", InvitingSaveID = "other", InvitationTimestamp = 1 });
            bool read = false;
            ReferenceHolder.Get().inGameFriendsProvider.RefreshFriends(() => read = true);
            TestGame.Until(() => read, 300);

            SocialInitializer social = UIManager.onGetPanelReference(UiPanel.SocialScreen).GetComponent<SocialInitializer>();
            UIManager.onShowPanel(UiPanel.SocialScreen); // as the HUD's friends button does
            // InitializeSocial builds the cards that FriendCard searches.
            social.InitializeSocial();
            // Tapping the friend's card sends the gift, which is awaited in the friend's mailbox.
            Tap(FriendCard(social));
            TestGame.Until(() => Mailbox("other").Count == 1, 300);

            Assert.Equal(CognitoEntry.saveID, Mailbox("other")[0].SenderSaveID);
            // One gift sent leaves one fewer than the period's allowance: with an allowance of 3,
            // 2 remain.
            Assert.Equal(GiftsSendController.Instance.GetAmountOfGiftsToSend() - 1, GiftsSendController.Instance.GetAvailableGifts());
            // The cards are rebuilt so the friend's card picks up its new view strategy.
            social.InitializeSocial();
            Assert.IsType<FriendsGiftSentSocialPlayerPanelViewStrategy>(FriendCard(social).data.viewStrategy); // no second gift this period
        }

        [Fact]
        public void TheAddFriendsCardOpensFindFriendsWithThePlayersCodeToShareAndAnotherPlayerToInvite()
        {
            TestGame.StartToMainScene();
            TestGame.PastTheTutorial(); // the level-up screen waits for a screen free of the tutorial's dialogues
            GameState.Get().LevelTo(2, EconomySource.LevelUpGift); // the HUD's friends button shows from level 2
            TestGame.Until(() => UIManager.isPanelOnStack(UiPanel.LevelUpScreen), 300);
            // The level-up screen's continue button is found by name and tapped to clear it before
            // the HUD is used.
            TestGame.Tap(System.Array.Find(UIManager.onGetPanelReference(UiPanel.LevelUpScreen).GetComponentsInChildren<ButtonUI>(), b => b.name == "continueButton"));
            // Level 1 lets the other player appear in the find-friends list, which must hold
            // exactly that one player.
            Put(new PublicSaveModel { SaveID = "other", Name = "Other Spa", Level = 1 });
            // Inactive buttons are included, since the friends button is searched for regardless
            // of its active state.
            TestGame.Tap(System.Array.Find(UIManager.onGetPanelReference(UiPanel.MainUI).GetComponentsInChildren<ButtonUI>(true), b => b.name == "friendsButton"));
            SocialInitializer social = UIManager.onGetPanelReference(UiPanel.SocialScreen).GetComponent<SocialInitializer>();

            Tap(AddFriendsCard(social));
            FindFriendsScreenController screen = UIManager.onGetPanelReference(UiPanel.FindFriendsScreen).GetComponent<FindFriendsScreenController>();
            TestGame.Until(() => screen.GetPlayersScroll().GetViewSize() == 1, 300);

            Assert.True(UIManager.isPanelOnStack(UiPanel.FindFriendsScreen));
            Assert.False(string.IsNullOrEmpty(GameState.Get().PersonalFriendCode));
            // The code shown for sharing must be the one kept in the game state, and it must not
            // be empty.
            Assert.Equal(GameState.Get().PersonalFriendCode, screen.data.PlayerCode);

            TestGame.Tap(TestGame.Field<ButtonUI>(screen.GetComponent<FindFriendsScreenUI>(), "shareCodeButton")); // the copied text carries the code in the language's sentence
            // The clipboard is checked after the share tap, which copies the code inside a
            // sentence.
            Assert.Equal("Join me in the spa! My friend code: " + GameState.Get().PersonalFriendCode, UniClipboard.GetText());
        }

        /// <summary>The social screen's card that opens the search for friends.</summary>
        static SmartUI.IItemViewHolder<SocialPlayerPanelData, SocialPlayerPanelUI> AddFriendsCard(SocialInitializer social)
        {
            // Every recycled list is searched, inactive ones too; the first view whose strategy is
            // the add-friends one is returned, or null if no view carries it.
            foreach (RecycledViewMenagerFriendsSimple list in social.GetComponentsInChildren<RecycledViewMenagerFriendsSimple>(true))
            {
                foreach (SmartUI.IItemViewHolder<SocialPlayerPanelData, SocialPlayerPanelUI> view in list.GetViews())
                {
                    if (view.data != null && view.data.viewStrategy is SocialAddFriendsViewStrategy) return view;
                }
            }
            return null;
        }

        /// <summary>The friend's card on the social screen, scrolled to (friends come after the fixed cards).</summary>
        static SmartUI.IItemViewHolder<SocialPlayerPanelData, SocialPlayerPanelUI> FriendCard(SocialInitializer social)
        {
            // Empty lists are skipped; the rest are scrolled to their far end first, so the
            // recycled views hold the friends placed after the fixed cards.
            foreach (RecycledViewMenagerFriendsSimple list in social.GetComponentsInChildren<RecycledViewMenagerFriendsSimple>(true))
            {
                if (list.GetViewSize() == 0) continue;
                list.scrollRect.horizontalNormalizedPosition = 1f;
                foreach (SmartUI.IItemViewHolder<SocialPlayerPanelData, SocialPlayerPanelUI> view in list.GetViews())
                {
                    // The friend is recognised by the name its public row gave it.
                    if (view.data != null && view.data.playerName == "Other Spa") return view;
                }
            }
            return null;
        }

        /// <summary>A player's tap on a card's button.</summary>
        static void Tap(Component card)
        {
            // The card's button is reached through two fields, the card's panel button and then
            // the button inside it.
            TestGame.Tap(TestGame.Field<ButtonUI>(TestGame.Field<SocialPlayerPanelButtonUI>(card.GetComponent<SocialPlayerPanelUI>(), "panelButton"), "button"));
        }

        /// <summary>The player's plant patch, first to find on the map shown.</summary>
        static FloraProductionMachine Patch()
        {
            // The patch is looked up again on each call, because visiting and coming home replace
            // the map's objects and a held reference would point at the old one.
            return Object.FindObjectOfType<FloraProductionMachine>();
        }

        [Fact]
        public void AFriendVisitingHelpsTheSpentPatchAndTheOwnerFindsItSeededOnReturnAndTheHelperListed()
        {
            TestGame.StartToMainScene();
            TestGame.AnswerTheTutorialDialogue();
            // The owner's ID is kept, since the client's save ID is switched to the friend's and
            // back below.
            string owner = CognitoEntry.saveID;
            RotatableObjectGenerator.CreateRotatableObject("PlantStorage$(86,62)/North/working/null/;1", 0f);
            FloraProductionMachine patch = (FloraProductionMachine)RotatableObjectGenerator.CreateRotatableObject("plant_patch$(82,62)/North/working/null/;producing;BasePlant(0);120;1;2;1", 0f);
            // Game time is advanced before Collect, which leaves the patch spent and able to ask
            // for help.
            PlayerLoop.Advance(121, 1f);
            patch.Collect(patch.position);
            patch.HelpAsk();
            TestGame.Until(() => patch.FloraState == FloraProductionState.waitingForHelp, 300);
            // The owner's state is written at once, so the visit below loads the patch as waiting
            // for help.
            SaveDynamoConnector.Instance.InstantSave();
            TestGame.Step(30);

            CognitoEntry.saveID = "other"; // this client now plays the friend, who visits the owner's spa
            Put(new PublicSaveModel { SaveID = "other", Name = "Other Spa", Level = 5 });
            VisitingController.Instance.Visit(owner, false);
            // The visit counts as loaded only once the visited map's patch shows it is waiting for
            // help.
            TestGame.Until(() => VisitingController.Instance.IsVisiting && Patch() != null && Patch().FloraState == FloraProductionState.waitingForHelp, 300);
            TestGame.Step(30); // the visited plots' help badges are read
            Patch().OnClick();
            // Help turns the friend's view of the patch into the state where it is seeded again.
            TestGame.Until(() => Patch().FloraState == FloraProductionState.buildInitilizeHover, 300);

            CognitoEntry.saveID = owner; // and back to the owner, coming home
            TestGame.Tap(TestGame.Field<ButtonUI>(UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>(), "homeButton"));
            // Back home, the owner's patch must be producing again with no help left to ask for.
            TestGame.Until(() => Patch() != null && Patch().FloraState == FloraProductionState.producing, 300);
            Assert.Equal(0, Patch().HelpLeft);
            TestGame.Until(() => LastHelpersProvider.Instance.Helpers.Exists(h => h.SaveID == "other"), 300);

            SocialInitializer social = UIManager.onGetPanelReference(UiPanel.SocialScreen).GetComponent<SocialInitializer>();
            UIManager.onShowPanel(UiPanel.SocialScreen); // as the HUD's friends button opens it
            social.InitializeSocial();
            SocialScreenUI screen = social.GetComponentInChildren<SocialScreenUI>(true);
            // The third category button, index 2, is taken as the helpers tab.
            TogglableButtonUI helpersTab = TestGame.Field<TogglableButtonsHorizontalPanelUI>(screen, "categoriesPanel").GetButtons()[2];
            // The Unity toggle inside the tab is clicked directly, as a pointer click would select
            // it.
            TestGame.Field<UnityEngine.UI.Toggle>(TestGame.Field<ToggleUI>(helpersTab, "toggle"), "toggle").OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
            GameObject emptyList = TestGame.Field<UnityEngine.UI.Image>(screen, "emptyListImg").gameObject;
            Assert.False(emptyList.activeSelf); // the helper is listed
            bool invited = false;
            // Sending an invitation changes the friends list while the helpers tab is shown.
            ReferenceHolder.Get().inGameFriendsProvider.SendInvitation("other", () => invited = true, ex => { });
            TestGame.Until(() => invited, 300);
            Assert.False(emptyList.activeSelf); // the change of friends leaves the helpers' list as it is
        }

        [Fact]
        public void OfferCreatedFromStorageTakesTheItemsAndStandsOnTheStall()
        {
            TestGame.StartToMainScene();
            MedicineRef product = new MedicineRef(MedicineType.Syrop, 0);
            // Three pieces go into storage, so one put on sale leaves two.
            GameState.Get().AddResource(product, 3, true, EconomySource.PharmacyRefund);
            CreateOfferInitializer create = UIManager.onGetPanelReference(UiPanel.CreateOfferScreen).GetComponent<CreateOfferInitializer>();

            create.Open();
            StorageItemsScrollPanelManager items = create.GetComponentInChildren<StorageItemsScrollPanelManager>(true);
            // Single demands exactly one storage item view, the product added above, which the tap
            // selects.
            TestGame.Tap(TestGame.Field<ButtonUI>(System.Linq.Enumerable.Single(items.GetViews()).GetComponent<StorageItemUI>(), "storageItemButton"));
            TestGame.Tap(TestGame.Field<ButtonUI>(create.GetComponent<CreateOfferScreenUI>(), "putOnSaleButton"));
            // The order reaching the player's list marks the offer as created.
            TestGame.Until(() => PharmacyManager.Instance.UserOrders.Count == 1, 300);

            Assert.Equal(2, GameState.Get().GetCureCount(product));
            PharmacyOrder offer = PharmacyManager.Instance.UserOrders[0];
            Assert.Equal(1, offer.amount);
            Assert.Equal(8, offer.pricePerUnit); // the default price of one piece
        }

        [Fact]
        public void AnOfferBoughtAtAVisitedFriendsBoutiqueIsKeptOnComingHome()
        {
            TestGame.StartToMainScene();
            MedicineRef product = new MedicineRef(MedicineType.Syrop, 0);
            Save own = null;
            Table().LoadAsync<Save>(CognitoEntry.saveID, result => own = result.Result);
            TestGame.Until(() => own != null, 10);
            own.ID = "other";
            own.Level = 10; // the level the boutique opens at
            Put(own);
            Put(new PublicSaveModel { SaveID = "other", Name = "Other Spa", Level = 10 });
            // The offer row belongs to "other": two pieces at 20 each.
            Put(new PharmacyOrderStandard(ServerTime.getTime() + 3600) { UserID = "other", ID = "offer1", medicine = product, amount = 2, pricePerUnit = 20, requiredLevel = 1 });
            // Fifty coins are added before the count is read, so the purchase is paid from a known
            // total.
            GameState.Get().AddCoins(50, EconomySource.PharmacyRefund);
            int coins = GameState.Get().CoinAmount;
            VisitingController.Instance.Visit("other", false);
            TestGame.Until(() => VisitingController.Instance.IsVisiting, 300);

            ReferenceHolder.Get().Pharmacy.OnClick(); // the tap on the friend's boutique
            MarketOffersScrollPanelManager stall = UIManager.onGetPanelReference(UiPanel.MarketScreen).GetComponentInChildren<MarketOffersScrollPanelManager>(true);
            TestGame.Until(() => stall.GetViewSize() == 1, 300);
            TestGame.Tap(TestGame.Field<ButtonUI2>(System.Linq.Enumerable.Single(stall.GetViews()).GetComponent<MarketOfferPanelUI>(), "offerButton"));
            // Owning the two pieces is the sign that the purchase went through.
            TestGame.Until(() => GameState.Get().GetCureCount(product) == 2, 300);
            TestGame.Tap(TestGame.Field<ButtonUI>(UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>(), "homeButton"));
            TestGame.Step(30);

            Assert.False(VisitingController.Instance.IsVisiting);
            // One tap cost 20 coins and gave both pieces: 50 added, then 20 taken.
            Assert.Equal(coins - 20, GameState.Get().CoinAmount);
            Assert.Equal(2, GameState.Get().GetCureCount(product));
            PharmacyOrderStandard row = null;
            // The row is read back by the seller's ID and the offer ID, as it is stored.
            Table().LoadAsync<PharmacyOrderStandard>("other", "offer1", result => row = result.Result);
            TestGame.Until(() => row != null, 60);
            Assert.True(row.bought);
            // The table records the buyer as the player's own save, read after coming home.
            Assert.Equal(CognitoEntry.saveID, row.buyerSaveID);
        }

        /// <summary>The edit popup's advertise button pressed: free or paid, whichever it offers.</summary>
        static void PressAdvertise(EditOfferInitializer edit)
        {
            TestGame.Tap(edit.GetComponentInChildren<EditOfferAdvertiseButtonUI>(true).GetComponentInChildren<ButtonUI>(true)); // as its button, wired to it in the prefab
        }

        [Fact]
        public void AnOfferIsAdvertisedFreeOnceAndTheNextAfterACountdownThatTicksOnOrForDiamondsOrWithoutThemInTheDiamondShop()
        {
            TestGame.StartToMainScene();
            PharmacyManager market = PharmacyManager.Instance;
            // Two orders of one piece at 8 each give one to advertise free and one for the paid
            // path.
            market.CreateOrder(new MedicineRef(MedicineType.Syrop, 0), 1, 8, false, o => { }, ex => { });
            market.CreateOrder(new MedicineRef(MedicineType.Syrop, 0), 1, 8, false, o => { }, ex => { });
            TestGame.Until(() => market.UserOrders.Count == 2, 300);
            EditOfferInitializer edit = UIManager.onGetPanelReference(UiPanel.EditOfferPopup).GetComponent<EditOfferInitializer>();

            edit.Open(market.UserOrders[0]);
            PressAdvertise(edit);
            // The first advert completes when one order in the list is of the advertised kind.
            TestGame.Until(() => market.UserOrders.FindAll(o => o is PharmacyOrderAdvertised).Count == 1, 300);
            // The cost is read once the free advert is spent, and must be above zero.
            int cost = ReferenceHolder.Get().Pharmacy.SpeedUpCost;
            Assert.True(cost > 0); // the free advert is used up for a while
            edit.Open(market.UserOrders.Find(o => !(o is PharmacyOrderAdvertised)));
            PlayerLoop.Advance(ReferenceHolder.Get().Pharmacy.TimeTillFreeAd + 2); // left open while its countdown runs out in game time (the free advert itself waits on the clock)
            TestGame.Tap(TestGame.Field<ButtonUI>(edit.GetComponentInChildren<EditOfferPopupUI>(true), "closeButton")); // its X
            UIManager.onShowPanel(UiPanel.MarketScreen); // as a tap on the open boutique does
            MarketOffersScrollPanelManager stall = UIManager.onGetPanelReference(UiPanel.MarketScreen).GetComponentInChildren<MarketOffersScrollPanelManager>(true);
            // The offer reopened is the first player offer on the stall without a tag, the one not
            // yet advertised.
            TestGame.Tap(TestGame.Field<ButtonUI2>(System.Linq.Enumerable.First(stall.GetViews(), v => v.data.viewStrategy is PlayerMarketOfferPanelViewStrategy && v.data.offerTag == OfferTag.none).GetComponent<MarketOfferPanelUI>(), "offerButton")); // the offer not advertised, opened again
            TMPro.TextMeshProUGUI timer = TestGame.Field<TMPro.TextMeshProUGUI>(edit.GetComponentInChildren<EditOfferAdvertiseButtonUI>(true), "advertiseTimer");
            string shown = timer.text;
            System.Threading.Thread.Sleep(1000); // a second of the clock
            // Frames are stepped after the second of real time so the timer's text is drawn again.
            TestGame.Step(31);
            Assert.NotEqual(shown, timer.text); // the countdown to the free advert ticks on
            PressAdvertise(edit); // a new player has no diamonds
            // With no diamonds, advertising opens the diamond shop instead of advertising the
            // offer.
            Assert.True(UIManager.isPanelOnStack(UiPanel.IAPShopPopup));
            UIManager.onGetPanelReference(UiPanel.IAPShopPopup).transform.Find("exitButton").GetComponent<UnityEngine.UI.Button>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null)); // its X
            // Exactly the cost is added, so the paid advert must take it all back.
            GameState.Get().AddDiamonds(cost, EconomySource.PharmacyRefund);
            int diamonds = GameState.Get().DiamondAmount;
            edit.Open(market.UserOrders.Find(o => !(o is PharmacyOrderAdvertised)));
            PressAdvertise(edit);
            TestGame.Until(() => market.UserOrders.FindAll(o => o is PharmacyOrderAdvertised).Count == 2, 300);

            // The paid advert took exactly its cost in diamonds from the amount read before it.
            Assert.Equal(diamonds - cost, GameState.Get().DiamondAmount);
        }

        [Fact]
        public void AnOfferOfDrWisesStallBoughtTakesTheCoinsAndGivesTheItems()
        {
            TestGame.StartToMainScene();
            GameState.Get().AddCoins(500, EconomySource.PharmacyRefund);
            // The first of Dr Wise's offers is bought, with 500 coins added so the price is
            // covered.
            PharmacyOrder offer = PharmacyManager.Instance.GetWiseOrders()[0];
            int coins = GameState.Get().CoinAmount;
            int owned = GameState.Get().GetCureCount(offer.medicine);
            bool bought = false;

            // The assertions follow at once, with no wait, so BuyOffer must complete and call back
            // before it returns.
            UIManager.onGetPanelReference(UiPanel.MarketScreen).GetComponent<GlobalOfferInitializer>().BuyOffer(offer, () => bought = true);

            Assert.True(bought);
            // The whole amount is given for one pricePerUnit, as in the friend's boutique: for a
            // price of 20 and an amount of 2, coins drop by 20 and two pieces are added.
            Assert.Equal(coins - offer.pricePerUnit, GameState.Get().CoinAmount);
            Assert.Equal(owned + offer.amount, GameState.Get().GetCureCount(offer.medicine));
            Assert.True(offer.bought); // shown sold on the stall
        }
    }
}
