/*
 * Opens and closes the notifications popup. Open builds a single localized answer button, puts it
 * in a cleared talk-button list and initializes the controller. It then asks UIManager to show the
 * panel and animates the localized speech text. Exit asks UIManager to close the same panel.
 */
using I2.Loc;
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class NotificationsPopupInitializer : MonoBehaviour
    {
        [SerializeField] private NotificationsPopupController popupController;

        private readonly UiPanel panel = UiPanel.NotificationsPopup;
        
        [Header("AnswerButtonDelays")]
        [SerializeField] private FloatReference showAnswerButtonsDelay;
        [SerializeField] private FloatReference showAnswerButtonsInterval;   
        

        public void Open(UnityAction OnContinueButtonAction = null)
        {
            var data = new NotificationsPopupData();
            
            var talkButtonsData = new TalkButtonPanelData()
            {
                viewStrategy = new TalkButtonPanelViewStrategy(),
                buttonData = new ButtonUI2Data()
                {
                    onClick = () =>
                    {
                        // The captured parameter is cleared after its first invoke, so later
                        // clicks on this button do nothing. A null action makes every click a
                        // no-op.
                        if (OnContinueButtonAction != null)
                        {
                            OnContinueButtonAction.Invoke();
                            OnContinueButtonAction = null;
                        }
                    },
                    buttonText = ScriptLocalization.Get("TUTORIAL_V2/TUTORIAL_OK_ANSWER"),
                },
                showDelay = GetAnswerButtonShowDelay(0)
            };
            
            // Clearing first keeps buttons from earlier Open calls out of the list.
            popupController.GetTalkButtonsPanelManager().ClearScroll();
            popupController.GetTalkButtonsPanelManager().AddView(talkButtonsData);
            
            popupController.Initialize(data);
            UIManager.onShowPanel(panel);
            popupController.GetStaffSpeechBubble().SetSpeechBubbleAnimated(ScriptLocalization.Get("TUTORIAL_V2/NOTIFICATIONS_POP_UP"));
        }

        public void Exit()
        {
            UIManager.onClosePanel(panel);
        }
        
        private float GetAnswerButtonShowDelay(int buttonId)
        {
            float delay = showAnswerButtonsDelay.Value;
 
            // The delay is the base plus index times interval: with a base of 0.5 and an interval
            // of 0.2, button 0 waits 0.5 and button 2 waits 0.9.
            delay += buttonId * showAnswerButtonsInterval.Value;
 
            return delay;
        }
    }
}
