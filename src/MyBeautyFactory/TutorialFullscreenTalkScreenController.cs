/*
 * Controller for the fullscreen talk screen. On view creation it switches its object on and, if
 * the UI exists, runs the data's view strategy. It also lets callers reach the button panel and
 * animate the speech bubble through the UI. Every method looks the UI up again with GetPopupUI and
 * returns quietly when none is found.
 */
using UnityEngine;
using SmartUI;

namespace MyBeautyFactory
{
    public class TutorialFullscreenTalkScreenController : IItemViewHolder<TutorialFullscreenTalkScreenData, TutorialFullscreenTalkScreenUI>
    {
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(TutorialFullscreenTalkScreenData tutorialFullscreenTalkScreenData)
        {
            TutorialFullscreenTalkScreenUI tutorialFullscreenTalkScreenUI = GetPopupUI();
            if (tutorialFullscreenTalkScreenUI == null) return;

            // The strategy is optional. Without one, the screen is only activated.
            if (tutorialFullscreenTalkScreenData.viewStrategy != null)
            {
                tutorialFullscreenTalkScreenData.viewStrategy.SetView(tutorialFullscreenTalkScreenData, tutorialFullscreenTalkScreenUI);
            }
        }

        /// <summary>
        /// Returns null when the popup UI cannot be found.
        /// </summary>
        public TalkButtonsPanelManager GetTalkButtonsPanelManager()
        {
            TutorialFullscreenTalkScreenUI tutorialFullscreenTalkScreenUI = GetPopupUI();
            if (tutorialFullscreenTalkScreenUI == null)
            {
                return null;
            }

            return tutorialFullscreenTalkScreenUI.GetTalkButtonsPanelManager();
        }

        public void SetStaffSpeechBubbleAnimated(string bubbleText)
        {
            TutorialFullscreenTalkScreenUI tutorialFullscreenTalkScreenUI = GetPopupUI();
            if (tutorialFullscreenTalkScreenUI == null) return;

            tutorialFullscreenTalkScreenUI.SetStaffSpeechBubbleAnimated(bubbleText);
        }
    }
}
