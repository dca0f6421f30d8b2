/*
 * Lays out a social panel as a Facebook connect card. After ClearPanel, the panel button gets the
 * localized connect label, the Facebook background, and the model's click action and sound. The
 * Facebook icon and the button are then shown.
 */
using UnityEngine;
using MyBeautyFactory;

namespace MireTra
{
    public class FacebookSocialPanelViewStrategy : SocialPlayerPanelViewStrategy
    {
        public override void SetView(SocialPlayerPanelData socialPlayerPanelData, SocialPlayerPanelUI socialPlayerPanelUI)
        {
            ClearPanel(socialPlayerPanelUI);
            socialPlayerPanelUI.SetPanelButton(
                socialPlayerPanelData.onButtonClick,
                SocialPlayerPanelButtonUI.ButtonViewType.label,
                ResourcesHolder.Get().lockitTerms.socialLockitTerms.facebookConnect,
                SocialPlayerPanelButtonUI.ButtonBgType.facebook,
                socialPlayerPanelData.buttonSoundType
            );
            socialPlayerPanelUI.SetFBIconActive(true);
            socialPlayerPanelUI.SetPanelButtonActive(true);
        }
    }
}
