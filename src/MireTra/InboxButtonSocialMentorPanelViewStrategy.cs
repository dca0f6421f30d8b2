/*
 * Lays out a mentor card for the inbox: avatar and name, a common-background label button with the
 * model's text, action and sound, and a discard button. The avatar click goes through
 * SetWiseAvatar rather than SetOnAvatarClickAction, and the avatar mask is switched off.
 */
using UnityEngine;
using MyBeautyFactory;

namespace MireTra
{
    public class InboxButtonSocialMentorPanelViewStrategy : SocialPlayerPanelViewStrategy
    {
        public override void SetView(SocialPlayerPanelData socialPlayerPanelData, SocialPlayerPanelUI socialPlayerPanelUI)
        {
            ClearPanel(socialPlayerPanelUI);
            socialPlayerPanelUI.SetPlayerAvatar(socialPlayerPanelData.avatarData);
            socialPlayerPanelUI.SetPlayerName(socialPlayerPanelData.playerName);
            socialPlayerPanelUI.SetPanelButton(
                socialPlayerPanelData.onButtonClick,
                SocialPlayerPanelButtonUI.ButtonViewType.label,
                socialPlayerPanelData.buttonText,
                SocialPlayerPanelButtonUI.ButtonBgType.common,
                socialPlayerPanelData.buttonSoundType
            );
            socialPlayerPanelUI.SetDiscardButton(socialPlayerPanelData.onDiscardClick);
            socialPlayerPanelUI.SetWiseAvatar(socialPlayerPanelData.onAvatarClick);
            socialPlayerPanelUI.SetPlayerAvatarMaskActive(false);
            socialPlayerPanelUI.SetPlayerAvatarActive(true);
            socialPlayerPanelUI.SetPlayerNameActive(true);
            socialPlayerPanelUI.SetPanelButtonActive(true);
            // The discard button appears only when the model has a discard action, so a null
            // onDiscardClick leaves it hidden.
            socialPlayerPanelUI.SetDiscardButtonActive(socialPlayerPanelData.onDiscardClick != null);
        }
    }
}
