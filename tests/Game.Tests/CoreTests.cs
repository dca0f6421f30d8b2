/*
 * Checks two core services of the game. A gift written through the gift connector must come back
 * when the connector reads gifts for its receiver's save ID. A panel shown through UIManager must
 * be on the panel stack and active until it is closed. Both tests wait for asynchronous work
 * before asserting, either on a flag that a callback sets or by stepping frames.
 */
using System.Collections.Generic;
using Hospital;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CoreTests
    {
        [Fact]
        public void GiftConnectorSavesAGiftAndReadsItBackFromItsTable()
        {
            TestGame.Fresh();
            // The CognitoEntry object is created before the connector is added, so it is already
            // in the scene when the connector starts.
            new GameObject("CognitoEntry", typeof(CognitoEntry));
            GiftsDynamoConnector connector = new GameObject("Gifts").AddComponent<GiftsDynamoConnector>();
            connector.IsOnMainScene = true;
            bool posted = false;
            List<GiftModel> read = null;

            // The gift's SaveID is the receiver's, which is the key GetGifts is later called with.
            // The posted flag turns true only when the success callback runs.
            connector.PostGift(new GiftModel { SaveID = "receiver", ID = "gift-1", SenderSaveID = "sender", Timestamp = 42 }, () => posted = true, null);
            // The read starts only after the post's callback has fired, so it cannot race the
            // write.
            TestGame.Until(() => posted, 10);
            connector.GetGifts("receiver", gifts => read = gifts, null);
            TestGame.Until(() => read != null, 10);

            // Exactly one gift must come back, so the table holds nothing else for this receiver.
            GiftModel gift = Assert.Single(read);
            Assert.Equal("sender", gift.SenderSaveID);
            Assert.Equal(42, gift.Timestamp);
        }

        [Fact]
        public void PanelShownThroughUIManagerIsOnTheStackUntilClosed()
        {
            TestGame.StartToMainScene();
            GameObject panel = UIManager.onGetPanelReference(UiPanel.QuitGamePopup); // the host's
            // The panel starts hidden, so the later active checks prove that the show and close
            // calls changed it.
            Assert.False(panel.activeSelf);

            UIManager.onShowPanel(UiPanel.QuitGamePopup);
            // Frames are stepped before each check, so the stack and active state are read after
            // the panel's show has run on the frame loop.
            TestGame.Step(60);
            Assert.True(UIManager.isPanelOnStack(UiPanel.QuitGamePopup));
            Assert.True(panel.activeSelf);

            UIManager.onClosePanel(UiPanel.QuitGamePopup);
            TestGame.Step(60);
            Assert.False(UIManager.isPanelOnStack(UiPanel.QuitGamePopup));
            Assert.False(panel.activeSelf);
        }
    }
}
