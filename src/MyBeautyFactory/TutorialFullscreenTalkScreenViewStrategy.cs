/*
 * Fills the talk screen from its data in a fixed order.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class TutorialFullscreenTalkScreenViewStrategy 
    {
        public void SetView(TutorialFullscreenTalkScreenData tutorialFullscreenTalkScreenData,
            TutorialFullscreenTalkScreenUI tutorialFullscreenTalkScreenUI)
        {
            // The talk buttons stay hidden while the text, avatar and position are applied, and
            // are shown again only at the end.
            tutorialFullscreenTalkScreenUI.SetTalkButtonActive(false);

            tutorialFullscreenTalkScreenUI.SetStaffSpeechBubbleInstant(tutorialFullscreenTalkScreenData.text);
            tutorialFullscreenTalkScreenUI.SetCharacterAvatar(tutorialFullscreenTalkScreenData.characterAvatar);
            tutorialFullscreenTalkScreenUI.SetCharacterAvatarChatPosition();

            tutorialFullscreenTalkScreenUI.SetTalkButtonActive(true);
        }
    }
}
