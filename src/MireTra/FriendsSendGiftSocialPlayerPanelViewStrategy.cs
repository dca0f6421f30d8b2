/*
 * Lays out the send-gift card that SocialInitializer.AddItem builds for each friend. It shows the
 * avatar, name and masked avatar, plus a gift-style button carrying the model's click action and
 * sound.
 */
using UnityEngine;
using MyBeautyFactory;

namespace MireTra
{
    public class FriendsSendGiftSocialPlayerPanelViewStrategy : SocialPlayerPanelViewStrategy
    {
        public override void SetView(SocialPlayerPanelData socialPlayerPanelData, SocialPlayerPanelUI socialPlayerPanelUI)
        {
            ClearPanel(socialPlayerPanelUI);
            socialPlayerPanelUI.SetPlayerAvatar(socialPlayerPanelData.avatarData);
            socialPlayerPanelUI.SetPlayerName(socialPlayerPanelData.playerName);
            socialPlayerPanelUI.SetPanelButton( 
                socialPlayerPanelData.onButtonClick, 
                SocialPlayerPanelButtonUI.ButtonViewType.gift,
                socialPlayerPanelData.buttonSoundType
            );
            // AddItem sets isButtonGrayscale when gifting is locked or no gifts remain. The button
            // is still shown, so a click can display the explanatory message.
            socialPlayerPanelUI.SetPanelButtonGrayscale(socialPlayerPanelData.isButtonGrayscale);
            socialPlayerPanelUI.SetPlayerAvatarMaskActive(true);
            socialPlayerPanelUI.SetPlayerAvatarActive(true);
            socialPlayerPanelUI.SetPlayerNameActive(true);
            socialPlayerPanelUI.SetPanelButtonActive(true);
        }
    }
}
