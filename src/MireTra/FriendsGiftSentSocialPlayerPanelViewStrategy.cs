/*
 * Lays out the card for a friend who has already been sent a gift. It shows the avatar, name,
 * avatar mask, gift icon and checkmark, and shows no panel button, so the card offers no gift
 * action.
 */
using UnityEngine;
using MyBeautyFactory;

namespace MireTra
{
    public class FriendsGiftSentSocialPlayerPanelViewStrategy : SocialPlayerPanelViewStrategy
    {
        public override void SetView(SocialPlayerPanelData socialPlayerPanelData, SocialPlayerPanelUI socialPlayerPanelUI)
        {
            ClearPanel(socialPlayerPanelUI);
            socialPlayerPanelUI.SetPlayerAvatar(socialPlayerPanelData.avatarData);
            socialPlayerPanelUI.SetPlayerName(socialPlayerPanelData.playerName);
            socialPlayerPanelUI.SetPlayerAvatarMaskActive(true);
            socialPlayerPanelUI.SetPlayerAvatarActive(true);
            socialPlayerPanelUI.SetPlayerNameActive(true);
            socialPlayerPanelUI.SetGiftIconActive(true);
            socialPlayerPanelUI.SetGiftCheckmarkIconActive(true);
        }
    }
}
