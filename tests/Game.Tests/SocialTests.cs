using Amazon;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;
using Hospital;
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
            bool done = false;
            Table().SaveAsync(row, result => done = true);
            TestGame.Until(() => done, 10);
        }

        static DynamoDBContext Table()
        {
            return new DynamoDBContext(new AmazonDynamoDBClient(CognitoEntry.Instance.Credentials, RegionEndpoint.EUWest1), new DynamoDBContextConfig());
        }

        [Fact]
        public void PastedFriendCodeFindsItsPlayer()
        {
            TestGame.StartToMainScene();
            Put(new FriendCodesModel { code = "FRND42", SaveID = "other" });
            Put(new PublicSaveModel { SaveID = "other", Name = "Other Spa", Level = 5 });
            SocialPasteCodePopupInitializer popup = UIManager.onGetPanelReference(UiPanel.SocialPasteCodePopup).GetComponent<SocialPasteCodePopupInitializer>();
            GameHost.Prefabs.Fill(popup.gameObject); // the popup's UI sits on its view holder's object in the prefab

            popup.Initialize();
            TextInputPanelUI input = popup.GetComponentInChildren<SocialPasteCodePopup>().GetFriendCodePanel();
            input.SetText("frnd42");
            input.OnEndEdit("frnd42");
            TestGame.Until(() => UIManager.isPanelOnStack(UiPanel.FriendSearchResult), 300);

            IFollower friend = ReferenceHolder.Get().personalFriendCodeProvider.GetRecentlyAddedFriend();
            Assert.Equal("other", friend.SaveID);
            Assert.Equal("Other Spa", friend.Name);
            Assert.NotNull(ReferenceHolder.Get().inGameFriendsProvider.GetFriendById("other"));
        }

        [Fact]
        public void VisitShowsTheOtherSpaReadOnlyAndReturnBringsThePlayerHome()
        {
            TestGame.StartToMainScene();
            Save own = null;
            Table().LoadAsync<Save>(CognitoEntry.saveID, result => own = result.Result);
            TestGame.Until(() => own != null, 10);
            own.ID = "other";
            own.HospitalName = "Other Spa";
            Put(own);

            VisitingController.Instance.Visit("other", false);
            TestGame.Until(() => VisitingController.Instance.IsVisiting, 300);
            Assert.True(HospitalAreasMapController.Map.VisitingMode);
            Assert.Equal("Other Spa", SaveLoadController.SaveState.HospitalName);

            new HUDPanelInitialize().ButtonReturn(); // the home button of the visiting HUD
            TestGame.Step(30);

            Assert.False(VisitingController.Instance.IsVisiting);
            Assert.False(HospitalAreasMapController.Map.VisitingMode);
            Assert.Equal(CognitoEntry.saveID, SaveLoadController.SaveState.ID);
        }
    }
}