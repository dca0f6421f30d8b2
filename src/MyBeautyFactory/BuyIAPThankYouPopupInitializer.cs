/*
 * Opens the purchase thank-you popup for a bought resource. It builds the popup data with the
 * default story character's prefab as the avatar, fixed title and body terms, and a confirm button
 * that closes the panel. It then hands the data to the controller and asks UIManager to show the
 * panel. Exit closes that panel before the base exit runs.
 */
using Hospital;
using Hospital.Story;
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class BuyIAPThankYouPopupInitializer : UIInitializer
    {
        private const string THANK_YOU_POPUP_TITLE = "THANK_YOU_POPUP_TITLE";
        private const string THANK_YOU_POPUP_BODY = "THANK_YOU_POPUP_BODY";

        [SerializeField] private BuyIAPThankYouPopupController buyIAPThankYouPopupController;

        public void Open(ResourceType resourceType)
        {
            StoryCharacterInfo info = ResourcesHolder.Get().storyCharactersDatabase.GetStoryCharacterInfo(StoryCharacter.StoryCharacterTag.Default);
            // With no info for the default character, nothing is built or shown.
            if (info != null)
            {
                var data = new BuyIAPThankYouData()
                {
                    viewStrategy = new BuyIAPThankYouViewStrategy(),
                    characterAvatar = info.MainPrab,
                    topLabelTerm = THANK_YOU_POPUP_TITLE,
                    bottomLabelTerm = THANK_YOU_POPUP_BODY,
                    confirmButtonData = new ButtonUI2Data
                    {
                        onClick = () =>
                        {
                            Exit();
                        }
                    }
                };
                // Any resource type other than Coin counts as diamonds.
                if (resourceType == ResourceType.Coin)
                {
                    data.boughtCoins = true;
                }
                else
                {
                    data.boughtDiamonds = true;
                }

                buyIAPThankYouPopupController.Initialize(data);

                UIManager.onShowPanel(UiPanel.BuyIAPThankYouPopup);
            }
        }

        public override void Exit()
        {
            UIManager.onClosePanel(UiPanel.BuyIAPThankYouPopup);
            base.Exit();
        }
    }
}
