/*
 * Lays out an invite card for a player. After ClearPanel it sets the avatar and name and binds the
 * model's click action and sound to an invite-style button. It then shows the avatar, name and
 * button, and unlike the gift layouts it switches on no avatar mask.
 */
using UnityEngine;
using MyBeautyFactory;

namespace MireTra
{
    public class FriendsInviteSocialPlayerPanelViewStrategy : SocialPlayerPanelViewStrategy
    {
        public override void SetView(SocialPlayerPanelData socialPlayerPanelData, SocialPlayerPanelUI socialPlayerPanelUI)
        {
            ClearPanel(socialPlayerPanelUI);
            socialPlayerPanelUI.SetPlayerAvatar(socialPlayerPanelData.avatarData);
            socialPlayerPanelUI.SetPlayerName(socialPlayerPanelData.playerName);
            socialPlayerPanelUI.SetPanelButton(socialPlayerPanelData.onButtonClick, SocialPlayerPanelButtonUI.ButtonViewType.invite, socialPlayerPanelData.buttonSoundType);
            socialPlayerPanelUI.SetPlayerAvatarActive(true);
            socialPlayerPanelUI.SetPlayerNameActive(true);
            socialPlayerPanelUI.SetPanelButtonActive(true);
        }
    }
}
