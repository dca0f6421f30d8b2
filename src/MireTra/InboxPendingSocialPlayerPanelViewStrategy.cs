/*
 * Lays out a pending-invitation card with avatar, name and the bottom label, but no main panel
 * button. The discard button is bound to onDiscardClick, yet its visibility follows the separate
 * rejectInvitation flag, so both must be set for a working visible discard.
 */
using UnityEngine;
using MyBeautyFactory;

namespace MireTra
{
    public class InboxPendingSocialPlayerPanelViewStrategy : SocialPlayerPanelViewStrategy
    {
        public override void SetView(SocialPlayerPanelData socialPlayerPanelData, SocialPlayerPanelUI socialPlayerPanelUI)
        {
            ClearPanel(socialPlayerPanelUI);
            socialPlayerPanelUI.SetPlayerAvatar(socialPlayerPanelData.avatarData);
            socialPlayerPanelUI.SetPlayerName(socialPlayerPanelData.playerName);
            socialPlayerPanelUI.SetDiscardButton(socialPlayerPanelData.onDiscardClick);
            socialPlayerPanelUI.SetPlayerAvatarActive(true);
            socialPlayerPanelUI.SetPlayerNameActive(true);
            socialPlayerPanelUI.SetPanelBottomLabelActive(true);           
            socialPlayerPanelUI.SetDiscardButtonActive(socialPlayerPanelData.rejectInvitation);
            socialPlayerPanelUI.SetOnAvatarClickAction(socialPlayerPanelData.onAvatarClick);
        }
    }
}
