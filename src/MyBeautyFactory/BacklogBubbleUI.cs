/*
 * Drives one backlog speech bubble, which has a single shared text field and two backgrounds, one
 * for the player and one for staff. Switching either background on also sets the text colour and
 * the layout group's side padding. So whichever background was switched on last decides where the
 * text sits and what colour it is.
 */
using I2.Loc;
using ScriptableObjectArchitecture;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class BacklogBubbleUI : MonoBehaviour
    {
        [SerializeField] private VerticalLayoutGroup layout;
        [SerializeField] private GameObject playerBubble;
        [SerializeField] private TextMeshProUGUI speechBubbleText;
        [SerializeField] private GameObject staffBubble;

        [SerializeField] private ColourReference StaffTextColour;
        [SerializeField] private ColourReference PlayerTextColour;
        [SerializeField] private int playerTextLeftMargin = 420;
        [SerializeField] private int playerTextRightMargin = 60;
        [SerializeField] private int staffTextLeftMargin = 180;
        [SerializeField] private int staffTextRightMargin = 300;

        /// <summary>
        /// Shows or hides the whole bubble, not just one background.
        /// </summary>
        public void setBubbleActive(bool setActive) {
            gameObject.SetActive(setActive);
        }
        
        /// <summary>
        /// Passing false skips the padding and colour, so the previous styling stays. Passing true
        /// with the default margins gives the text 180 left and 300 right padding, against 420 and
        /// 60 for the player.
        /// </summary>
        public void SetStaffBubbleActive(bool setActive) {
            if (setActive) {
                SetTextPosition(staffTextLeftMargin, staffTextRightMargin);
                speechBubbleText.SetTMProUGUITextFaceColor(StaffTextColour.Value);
            }
            staffBubble.SetActive(setActive);
        }

        public void SetPlayerBubbleActive(bool setActive) {
            if (setActive) {
                SetTextPosition(playerTextLeftMargin, playerTextRightMargin);
                speechBubbleText.SetTMProUGUITextFaceColor(PlayerTextColour.Value);
            }
            playerBubble.SetActive(setActive);
        }

        public void SetSpeechBubbleText(string speechText) {
            speechBubbleText.text = speechText;
        }

        /// <summary>
        /// Writes straight into the padding of the serialized VerticalLayoutGroup that holds the
        /// text.
        /// </summary>
        private void SetTextPosition(int leftMargin, int rightMargin) {
            layout.padding.left = leftMargin;
            layout.padding.right = rightMargin;
        }
    }
}
