/*
 * Lays out an inbox player card: avatar and name, a common-background label button with the
 * model's text, action and sound, an avatar click action, and a discard button. It differs from
 * the mentor layout in two ways: the avatar click is set through SetOnAvatarClickAction, and the
 * mask is not touched after ClearPanel.
 */
using UnityEngine;
using MyBeautyFactory;

namespace MireTra
{
    public class InboxButtonSocialPlayerPanelViewStrategy : SocialPlayerPanelViewStrategy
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
            socialPlayerPanelUI.SetOnAvatarClickAction(socialPlayerPanelData.onAvatarClick);
            socialPlayerPanelUI.SetPlayerAvatarActive(true);
            socialPlayerPanelUI.SetPlayerNameActive(true);
            socialPlayerPanelUI.SetPanelButtonActive(true);
            // The discard button is visible only when onDiscardClick is not null.
            socialPlayerPanelUI.SetDiscardButtonActive(socialPlayerPanelData.onDiscardClick != null);
        }
    }
}
